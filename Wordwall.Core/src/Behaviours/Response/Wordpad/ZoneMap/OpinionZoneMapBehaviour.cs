/*
 * Builds one zone per opinion tile, with the first tile's zone as the start zone and each page
 * given its 0-based position and the tile count. A second pass finds each zone by its tile and
 * links it to its neighbours in a ring through Previous and Next. Finally a completion game-over
 * zone is added.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Opinion;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class OpinionZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        public void Build()
        {
            int count = 0;
            int pageCount = Game.ViewModel.Tiles.Count;

            // The typed foreach casts each tile to OpinionSortTileData, so any other tile type
            // throws InvalidCastException.
            foreach (OpinionSortTileData tile in Game.ViewModel.Tiles)
            {
                var page = new OpinionWordpadInterfacePage(tile, count, pageCount);

                if (count == 0)
                {
                    Game.ZoneMap.AddStartZone(page, tile);
                }
                else
                {
                    Game.ZoneMap.AddZone(page, tile);
                }

                count++;
            }

            // Zones are looked up by tile because this pass runs after all zones exist, so every
            // neighbour can be found.
            var submitTilePages = Game.ViewModel.Tiles;
            for (int i = 0; i < submitTilePages.Count; i++)
            {
                var zoneClose = Game.ZoneMap.FindZone(submitTilePages[i]);
                // Adding Count before the modulo keeps i-1 non-negative. With 4 tiles, tile 0's
                // previous is (0-1+4)%4 = 3, and tile 3's next is (3+1+4)%4 = 0.
                var zonePrevious = Game.ZoneMap.FindZone(submitTilePages[(i - 1 + submitTilePages.Count) % submitTilePages.Count]);
                var zoneNext = Game.ZoneMap.FindZone(submitTilePages[(i + 1 + submitTilePages.Count) % submitTilePages.Count]);

                zoneClose.LinkTo(zonePrevious, ZoneLinkEnum.Previous);
                zoneClose.LinkTo(zoneNext, ZoneLinkEnum.Next);
            }

            Game.ZoneMap.AddGameOverZone(new CompleteWordpadInterfacePage());
        }
    }
}
