/*
 * Abstract base for categorize games: adds the categorize object panel for the host build and a
 * restart tool that combines restartable and timer restarts.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Categorize
{
    internal abstract class CategorizeGame : WordwallGame
    {
        /// <summary>
        /// Not assigned here; PlayerCategorizeGame assigns it inside InitializeBehaviours.
        /// </summary>
        protected CategorizeLogBehaviour log;

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new CategorizeObjectPanelBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new MultiRestartToolBehaviour(new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour()));
        }
    }
}
