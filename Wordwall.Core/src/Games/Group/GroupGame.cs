/*
 * Base setup for group games: registers hover highlighting, tap-to-zoom on tiles and grouped zoom,
 * plus default restart, timer and reveal-answers tools.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Group
{
    internal abstract class GroupGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            // A subclass can remove this again; PlayerGroupGame removes it after calling this
            // method.
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());


            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));

            AddBehaviour(new GroupedZoomBehaviour());

            // Note: Defaults
            AddBehaviour(new RestartableRestartToolBehaviour());
            AddBehaviour(new TimerRestartToolBehaviour());

            // Note: Defaults, possibly replaced by specific
            AddBehaviour(new RevealableRevealAnswersToolBehaviour());
        }
    }
}
