/*
 * Base for the crossword games: it registers the crossword panel, hover highlighting, one restart
 * tool that wraps the restartable and timer restarts, answer reveal and screenshots. Each subclass
 * calls this first, then adds the tap input that sets its reveal mode.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Screenshot;

namespace MILATOR.Wordwall.Core.Games.Crossword
{
	/// <summary>
	/// A crossword game.
	/// </summary>
	abstract class CrosswordGame : WordwallGame
	{
		protected override void InitializeBehaviours()
		{
			AddBehaviour(new CrosswordObjectPanelBehaviour());
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			AddBehaviour(new MultiRestartToolBehaviour(
				new RestartableRestartToolBehaviour(),
				new TimerRestartToolBehaviour()));
			AddBehaviour(new RevealableRevealAnswersToolBehaviour());
			AddBehaviour(new CrosswordScreenshotBehaviour());
		}
	}
}
