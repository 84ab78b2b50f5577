/*
 * Abstract base for pairs games. It registers the pairs object panel, tap-to-zoom on tiles with
 * single-object zoom, a restartable restart tool, reveal answers, a shuffle tool, a
 * reveal-or-restart game over, hover highlighting and a matching-pairs screenshot behaviour. No
 * pairing gesture is added here; the reveal and eliminate subclasses add their own after calling
 * this.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Screenshot;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Pairs
{
    abstract class PairsGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new PairsObjectPanelBehaviour());
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
            AddBehaviour(new SingleObjectZoomBehaviour());
            AddBehaviour(new RestartableRestartToolBehaviour());
            AddBehaviour(new RevealableRevealAnswersToolBehaviour());
            AddBehaviour(new StupidShuffleToolBehaviour());
            // The three true flags are passed by position to the game-over behaviour's
            // constructor.
            AddBehaviour(new RevealOrRestartGameOverBehaviour(true, true, true));
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new MatchingPairsScreenshotBehaviour());
        }
    }
}
