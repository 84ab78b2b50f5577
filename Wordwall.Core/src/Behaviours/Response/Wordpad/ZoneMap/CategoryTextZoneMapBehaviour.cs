/*
 * Builds the zone map for a category text game: one text page per content item, with the first
 * item's zone as the start zone. The item zones are then linked into a ring through Previous and
 * Next, and a game-over zone showing the submit limit is added last. The submit limit and maximum
 * character spin options are returned by GetOptions, and their Value is read only when Build runs.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordvote.View.Child;
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class CategoryTextZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        public void Build()
        {
            var textPages = new List<Zone>();

            // count is a 1-based position passed alongside Game.PageCount. The first item's page
            // gets 1, the second 2, and so on.
            int count = 1;
            int pageCount = Game.PageCount;

            // Only the first item goes through AddStartZone. With no items, no start zone is added
            // here, and the map gets only the game-over zone.
            bool first = true;
            foreach (Item item in Game.ContentData.Items)
            {
                var page = new CategoryTextWordpadInterfacePage(item.Text, maxCharsProperty.Value, submitLimitProperty.Value, count, pageCount);

                Zone zone;
                if (first)
                {
                    zone = Game.ZoneMap.AddStartZone(page, item);
                }
                else
                {
                    zone = Game.ZoneMap.AddZone(page, item);
                }

                textPages.Add(zone);

                count++;
                first = false;
            }

            // The links form a cycle. With zones A, B and C, A's Previous is C and C's Next is A.
            // With a single item, that zone links to itself in both directions.
            for (int i = 0; i < textPages.Count; i++)
            {
                if (i > 0)
                {
                    textPages[i].LinkTo(textPages[i - 1], ZoneLinkEnum.Previous);
                }
                else
                {
                    textPages[i].LinkTo(textPages[textPages.Count - 1], ZoneLinkEnum.Previous);
                }

                if (i + 1 < textPages.Count)
                {
                    textPages[i].LinkTo(textPages[i + 1], ZoneLinkEnum.Next);
                }
                else
                {
                    textPages[i].LinkTo(textPages[0], ZoneLinkEnum.Next);
                }
            }

            // The game-over zone is added after the ring and takes no part in its links.
            Game.ZoneMap.AddGameOverZone(new SubmitLimitWordpadInterfacePage(submitLimitProperty.Value));

        }


        /// <summary>
        /// These are field initializers, so both options exist before Build reads them, even though
        /// they are declared after it.
        /// </summary>
        private readonly SpinGameOption submitLimitProperty = new SpinGameOption(Xml.SubmitLimitProperty);
        private readonly SpinGameOption maxCharsProperty = new SpinGameOption(Xml.MaxCharsProperty);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimitProperty, maxCharsProperty };
        }
    }
}
