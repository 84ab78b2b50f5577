using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.SentenceMaker
{
    /// <summary>
    /// Base for the sentence maker games: the words of each sentence are dragged freely into
    /// order. Subclasses add the panel that lays the words out.
    /// </summary>
	abstract class SentenceMakerGame : WordwallGame
	{
		protected
			override
			void InitializeBehaviours()
		{
			AddBehaviour(new SentenceDragInputBehaviour());
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			// One restart tool resets both the restartable tiles and the timer.
			AddBehaviour(new MultiRestartToolBehaviour(new RestartToolBehaviour[] { new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour() }));
		}
	}
}
