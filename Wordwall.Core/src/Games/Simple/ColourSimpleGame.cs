/*
 * A simple game that starts from the base behaviours and swaps two of them. The restart tool
 * becomes a combined timer-and-colour restart, and swipe input becomes swipe-to-colour. Multi-tap
 * colouring and a colour-tiles build behaviour are also added.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Simple
{
    class ColourSimpleGame : SimpleGame
    {
	    public ColourSimpleGame()
	    {
	    }

	    public override int InternalGameId => 6;
		public override int ListRanking => 4;

		protected override void InitializeBehaviours()
	    {
			// The base call comes first, so that the restart tool and swipe input it registers
			// exist before they are removed and replaced.
			base.InitializeBehaviours();
		    RemoveBehaviour(typeof (RestartToolBehaviour));
		    AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new ColourRestartToolBehaviour()));
		    RemoveBehaviour(typeof (SwipeGestureInputBehaviour));
            AddBehaviour(new SwipeToColourGestureInputBehaviour());
            AddBehaviour(new MultiTapToColourGestureInputBehaviour());
            AddBehaviour(new ColourTilesBuildBehaviour());
	    }
    }
}
