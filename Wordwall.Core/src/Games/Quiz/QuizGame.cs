/*
 * A base for quiz games that registers the common object panel, single-object zoom, per-page
 * items, tap-to-zoom on tiles, an optional timer set to continue on page change, and a hard
 * restart tool; the poll subclass calls it first and adds its own behaviours after.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Quiz
{
    internal abstract class QuizGame : WordwallGame
    {
        protected QuizGame()
        {
        }

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new QuizObjectPanelBehaviour(false, false));
            AddBehaviour(new SingleObjectZoomBehaviour());
            AddBehaviour(new ItemPerPageBehaviour());
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
            AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
            AddBehaviour(new HardRestartToolBehaviour());
        }
    }
}
