/*
 * Builds the wordpad zone map for a poll: one vote zone for each tile on every page, plus a start
 * zone that shows the no-poll page.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Poll;
using MILATOR.Response.Wordpad.Interface.Pages;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class PollZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        #region IZoneMapBehaviour Members

        public void Build()
        {
            for (int i = 0; i < Game.ViewModel.PageCount; i++)
            {
                // Tiles follows the current page, so the index steps through every page and is
                // reset to 0 afterwards; for example, 2 pages of 6 tiles give 12 zones.
                Game.ViewModel.PageIndex = i;
                foreach (var tileData in Game.ViewModel.Tiles)
                {
                    var tilePadPage = new PollWordpadInterfacePage(tileData, true);
                    Game.ZoneMap.AddZone(tilePadPage, tileData);
                }
            }
            Game.ViewModel.PageIndex = 0;
            Game.ZoneMap.AddStartZone(new NoPollWordpadInterfacePage(), null);
        }

        #endregion
    }
}
