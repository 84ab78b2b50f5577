/*
 * Copies each tile's secondary text and image onto its primary text and image, overwriting what
 * the primary side held. It declares no theme requirements.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class MirroBackOnFrontBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                tile.PrimaryText = tile.SecondaryText;
                tile.PrimaryImage = tile.SecondaryImage;
            }
        }
        #endregion
    }
}
