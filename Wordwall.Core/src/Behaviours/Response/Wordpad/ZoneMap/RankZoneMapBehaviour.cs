/*
 * Builds a single rank page holding every tile, sorted by UnsortedPosition, as the start zone,
 * followed by a completion game-over zone.
 */
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Rank;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class RankZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        public void Build()
        {
            var tiles = new List<TileData>();
            // Sorting a copy leaves the order of Game.ViewModel.Tiles untouched.
            tiles.AddRange(Game.ViewModel.Tiles);

            //order by UnsortedPosition
            tiles.Sort((t1, t2) =>
            {
                // Each cast throws if a tile is not ListSortTileData. List.Sort is not stable, so
                // tiles with equal UnsortedPosition may end up in either order.
                return ((ListSortTileData)t1).UnsortedPosition.CompareTo(((ListSortTileData)t2).UnsortedPosition);
            });

            var rankPage = new RankWordpadInterfacePage(tiles);
            Game.ZoneMap.AddStartZone(rankPage);

            var completePage = new CompleteWordpadInterfacePage();
            Game.ZoneMap.AddGameOverZone(completePage);
        }
    }
}
