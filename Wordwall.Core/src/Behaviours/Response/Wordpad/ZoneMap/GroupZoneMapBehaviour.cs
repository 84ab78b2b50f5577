#if( GAME_VARIANT_INSTANT )
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.ZoneMap;
#else
#endif
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Group;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class GroupZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        public void Build()
        {
            int count = 0;
            int pageCount = Game.ViewModel.Tiles.Count;
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                var page = new GroupWordpadInterfacePage(tile, count, pageCount);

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

            count = 0;

            var closeTilePages = Game.ViewModel.Tiles;
            for (int i = 0; i < closeTilePages.Count; i++)
            {
                var zoneClose = Game.ZoneMap.FindZone(closeTilePages[i]);
                var zonePrevious = Game.ZoneMap.FindZone(closeTilePages[(i - 1 + closeTilePages.Count) % closeTilePages.Count]);
                var zoneNext = Game.ZoneMap.FindZone(closeTilePages[(i + 1 + closeTilePages.Count) % closeTilePages.Count]);

                zoneClose.LinkTo(zonePrevious, ZoneLinkEnum.Previous);
                zoneClose.LinkTo(zoneNext, ZoneLinkEnum.Next);

                count++;
            }
            Game.ZoneMap.AddGameOverZone(new CompleteWordpadInterfacePage());
        }
    }
}
