/*
 * Copies each tile's primary text and image onto its secondary text and image, the reverse of
 * MirroBackOnFrontBuildBehaviour, replacing whatever the secondary side held.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class MirrorFrontOnBackBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                tile.SecondaryText = tile.PrimaryText;
                tile.SecondaryImage = tile.PrimaryImage;
            }
        }
        #endregion
    }
}
