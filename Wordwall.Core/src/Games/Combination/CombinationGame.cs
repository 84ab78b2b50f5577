/*
 * Base for combination games: it registers a single restart tool that combines a timer restart
 * with a combination restart, plus grouped zoom and the casino theme.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Theme;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Combination
{
    internal abstract class CombinationGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            // Both restart behaviours are wrapped in one MultiRestartToolBehaviour and registered
            // as a single behaviour.
            AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new CombinationRestartToolBehaviour()));
            AddBehaviour(new GroupedZoomBehaviour(), null);
            AddBehaviour(new CasinoThemeBehaviour(), null);
        }
    }
}
