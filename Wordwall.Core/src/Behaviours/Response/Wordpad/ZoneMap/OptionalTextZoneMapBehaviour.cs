/*
 * Builds a single text start zone and a game-over zone, both configured from the submit limit and
 * maximum character spin options that GetOptions returns. The option values are read only when
 * Build runs.
 */
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordvote.View.Child;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class OptionalTextZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        private readonly SpinGameOption submitLimitProperty = new SpinGameOption(Xml.SubmitLimitProperty);
        private readonly SpinGameOption maxCharsProperty = new SpinGameOption(Xml.MaxCharsProperty);

        public void Build()
        {
            // The same submit limit value is given to both the start page and the game-over page,
            // so the two always agree.
            Game.ZoneMap.AddStartZone(new TextWordpadInterfacePage(maxCharsProperty.Value, submitLimitProperty.Value));
            Game.ZoneMap.AddGameOverZone(new SubmitLimitWordpadInterfacePage(submitLimitProperty.Value));
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimitProperty, maxCharsProperty };
        }
    }
}
