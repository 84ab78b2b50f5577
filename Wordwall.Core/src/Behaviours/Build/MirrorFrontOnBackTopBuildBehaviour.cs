/*
 * Copies each tile's primary text into its secondary top text and leaves the primary side
 * unchanged.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class MirrorFrontOnBackTopBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        /// <summary>
        /// Requests tile top text from the theme, the only slot that Build writes.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new MILATOR.Wordwall.Core.View.ThemeCapabilities { TileTopText = true };
        }
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                tile.SecondaryTopText = tile.PrimaryText;
            }
        }
        #endregion
    }
}
