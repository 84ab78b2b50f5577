/*
 * Adds the add tile through SpiderHelper, but only when the view model holds exactly one tile.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    /// <summary>
    /// Adds a [+] button to add a tile.
    /// </summary>
    class SpiderAddBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // With zero tiles or more than one, nothing is added. The single tile must be a
            // SpiderTileData, or the cast throws.
            if (Game.ViewModel.Tiles.Count == 1)
            {
                SpiderHelper.AddAddTile(Game, (SpiderTileData)Game.ViewModel.Tiles[0]);
            }
        }
        #endregion
    }
}
