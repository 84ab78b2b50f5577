/*
 * Sets the secondary bottom text of every tile to "0" and asks the theme for tile bottom text so
 * it can be shown. The primary bottom text is left as it was.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class ZeroOnBackBottomBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new MILATOR.Wordwall.Core.View.ThemeCapabilities { TileBottomText = true };
        }
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                // ObjectDatas called '0' - Not translatable.
                tile.SecondaryBottomText = "0";
            }
        }
        #endregion
    }
}
