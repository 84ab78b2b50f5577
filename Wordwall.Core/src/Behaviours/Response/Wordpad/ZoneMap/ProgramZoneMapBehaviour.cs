/*
 * Builds a wordpad zone map with a single zone that holds the program page and has no tile
 * attached.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Registration;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class ProgramZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        #region IZoneMapBehaviour Members

        public void Build()
        {
            Game.ZoneMap.AddZone(new ProgramWordpadInterfacePage(), null);
        }

        #endregion
    }
}
