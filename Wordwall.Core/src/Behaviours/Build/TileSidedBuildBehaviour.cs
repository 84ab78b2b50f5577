/*
 * Sets the sided value chosen at construction on every tile in the view model. It adds no theme
 * requirements, so the inherited GetThemeRequirements returns null.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class TileSidedBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        private readonly SidedEnum sided;
        public TileSidedBuildBehaviour(SidedEnum sided)
        {
            this.sided = sided;
        }
        #region IBuildBehaviour Members
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (var tile in Game.ViewModel.Tiles)
            {
                tile.Sided = sided;
            }
        }
        #endregion
    }
}
