/*
 * Abstract base for higher-or-lower games that registers four behaviours: a hard restart tool, the
 * higher-or-lower object panel, a first-tile zoom given 2.5 and the casino theme. The menu
 * subclass calls this first and then adds its engine and game over.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Theme;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.HigherOrLower
{
    internal abstract class HigherOrLowerGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new HardRestartToolBehaviour());
            AddBehaviour(new HigherOrLowerObjectPanelBehaviour());
            AddBehaviour(new FirstTileZoomBehaviour(2.5));
            AddBehaviour(new CasinoThemeBehaviour());
        }
    }
}
