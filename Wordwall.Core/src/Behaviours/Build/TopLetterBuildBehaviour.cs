/*
 * Gives every tile a poll letter as both its primary and its secondary top text, and asks the
 * theme for top text support.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class TopLetterBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new MILATOR.Wordwall.Core.View.ThemeCapabilities() { TileTopText = true};
        }
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            int count = 0;
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                // The post-increment passes 0 for the first tile, 1 for the second, and so on. The
                // total tile count is passed along with each index.
                tile.PrimaryTopText = tile.SecondaryTopText = ResponseHelper.GetPollLetter(count++, Game.ViewModel.Tiles.Count);
            }
        }
        #endregion
    }
}
