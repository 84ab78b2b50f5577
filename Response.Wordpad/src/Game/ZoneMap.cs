/*
 * Builds the zone list for one game. Every public Add method goes through the private Add, which
 * creates the Zone and appends it to Zones. Some Add methods also fill one of the named slots,
 * such as Start, Lobby or Paused. The lobby flag is set per method: lobby, start-lobby, progress,
 * paused and kick zones are flagged, and the rest are not. Links between zones are made
 * afterwards, with LinkZonesByNextPrevious or Zone.LinkTo. FindZone and GetWordpadPages then read
 * Zones in the order the zones were added.
 */
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Interface.Pages;

namespace MILATOR.Response.Wordpad.Game
{
    /// <summary>
    /// The zones of one game and the special zones players are sent to. Where a special zone is
    /// added twice the first stays the one named.
    /// </summary>
    public class ZoneMap
    {
        public ZoneMap()
        {
            Zones = new List<Zone>();
        }

        public List<Zone> Zones { get; private set; }

        public Zone Start { get; private set; }

        public Zone Lobby { get; private set; }

        public Zone Progress { get; private set; }

        public Zone Paused { get; private set; }

        public Zone GameOver { get; private set; }

        public Zone Correct { get; private set; }

        public Zone Incorrect { get; private set; }

        /// <summary>
        /// Every zone is created here, so every zone ends up in Zones, which is the list FindZone
        /// and GetWordpadPages search.
        /// </summary>
        private Zone Add(WordpadPage page, object data, bool isLobby)
        {
            Zone zone = new Zone(page, data, isLobby);
            Zones.Add(zone);
            return zone;
        }

        public Zone AddZone(WordpadPage page, object data = null)
        {
            return Add(page, data, false);
        }

        public Zone AddStartZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, false);
            // Adding start zones A and then B leaves Start as A, although both zones are in Zones.
            Start = Start ?? zone;
            return zone;
        }

        public Zone AddLobbyZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, true);
            Lobby = Lobby ?? zone;
            return zone;
        }

        /// <summary>
        /// One zone can fill both Start and Lobby, and each slot is filled only if it is still
        /// empty.
        /// </summary>
        public Zone AddStartLobbyZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, true);
            Start = Start ?? zone;
            Lobby = Lobby ?? zone;
            return zone;
        }

        public Zone AddProgressZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, true);
            Progress = Progress ?? zone;
            return zone;
        }

        public Zone AddPausedZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, true);
            Paused = Paused ?? zone;
            return zone;
        }

        /// <summary>
        /// Kick zones are flagged as lobby but fill no named slot, so the returned zone is the
        /// caller's only handle on it.
        /// </summary>
        public Zone AddKickZone(WordpadPage page, object data = null)
        {
            return Add(page, data, true);
        }

        public Zone AddGameOverZone(WordpadPage page, object data = null)
        {
            // Game over, correct and incorrect zones count as in play (isLobby false), unlike
            // progress and paused zones.
            Zone zone = Add(page, data, false);
            GameOver = GameOver ?? zone;
            return zone;
        }

        public Zone AddCorrectZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, false);
            Correct = Correct ?? zone;
            return zone;
        }

        public Zone AddIncorrectZone(WordpadPage page, object data = null)
        {
            Zone zone = Add(page, data, false);
            Incorrect = Incorrect ?? zone;
            return zone;
        }

        public Zone AddTakenZone(WordpadPage page, object data = null)
        {
            return Add(page, data, false);
        }

        /// <summary>
        /// The first zone that stands for the data, such as a tile, or null.
        /// </summary>
        public Zone FindZone(object data)
        {
            // Data is typed as object, so == compares references: a boxed value never matches a
            // different box holding the same value, and null data matches the first zone whose
            // Data is null.
            return Zones.Find(zone => zone.Data == data);
        }

        /// <summary>
        /// Chains the zones in order: each links to the next with Next and back with Previous.
        /// </summary>
        public void LinkZonesByNextPrevious(params Zone[] zones)
        {
            // Starting at 1 means zero or one zone makes no links. For A, B, C: A gets Next B, B
            // gets Previous A and Next C, and C gets Previous B. Any existing link under the same
            // key is replaced.
            for (int i = 1; i < zones.Length; i++)
            {
                zones[i - 1].LinkTo(zones[i], ZoneLinkEnum.Next);
                zones[i].LinkTo(zones[i - 1], ZoneLinkEnum.Previous);
            }
        }

        /// <summary>
        /// Every page of every zone, each once, in the order the zones were added.
        /// </summary>
        public List<WordpadPage> GetWordpadPages()
        {
            List<WordpadPage> pages = new List<WordpadPage>();
            foreach (Zone zone in Zones)
            {
                foreach (WordpadPage page in zone.Pages)
                {
                    // A zone built with a null page holds a one-element array containing null,
                    // which is skipped here. Contains keeps a page shared by several zones only at
                    // its first position.
                    if (page != null && !pages.Contains(page))
                    {
                        pages.Add(page);
                    }
                }
            }
            return pages;
        }
    }
}
