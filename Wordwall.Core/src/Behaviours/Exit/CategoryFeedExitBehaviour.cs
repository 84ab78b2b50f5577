/*
 * On exit, marks every tile on every page for inclusion in conversion, then confirms the exit.
 */
using MILATOR.Wordwall.Core.Behaviours.Exit;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
    class CategoryFeedExitBehaviour : SilentBehaviour, IExitBehaviour
    {
        #region IExitBehaviour Members

        public void OnGameCommandRequestExit()
        {
            for (int p = 0; p < Game.ViewModel.PageCount; p++)
            {
                for (int i = 0; i < Game.ViewModel.GetTilesCount(p); i++)
                {
                    // GetTile takes the tile index first and the page second. Every tile must be a
                    // FeedTileData, or the cast throws.
                    FeedTileData td = (FeedTileData)Game.ViewModel.GetTile(i, p);
                    td.IncludeTileInConversion();
                }
            }
            Game.InvokeGameEventConfirmExit();
        }

        #endregion
    }
}
