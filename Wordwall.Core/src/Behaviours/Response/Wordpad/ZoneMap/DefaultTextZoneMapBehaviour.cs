/*
 * Builds the simplest text zone map: a start zone with a text page and a game-over zone. It passes
 * fixed constructor arguments where OptionalTextZoneMapBehaviour passes option values, and it
 * exposes no options.
 */
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordvote.View.Child;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class DefaultTextZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        public void Build()
        {
            Game.ZoneMap.AddStartZone(new TextWordpadInterfacePage(160, 0));
            Game.ZoneMap.AddGameOverZone(new SubmitLimitWordpadInterfacePage(0));
        }
    }
}
