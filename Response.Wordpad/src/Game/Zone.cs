using System.Collections.Generic;
using MILATOR.Response.Wordpad.Interface.Pages;

namespace MILATOR.Response.Wordpad.Game
{
    /// <summary>
    /// A place a player can be in: one page, or several page versions, with the data it stands
    /// for and links to neighbouring zones.
    /// </summary>
    public class Zone
    {
        private readonly Dictionary<ZoneLinkEnum, Zone> links = new Dictionary<ZoneLinkEnum, Zone>();

        public Zone(WordpadPage page, object data, bool isLobby)
        {
            Page = page;
            Data = data;
            IsLobby = isLobby;
        }

        public WordpadPage[] Pages { get; set; }

        /// <summary>
        /// The first page version. Setting it makes it the only version.
        /// </summary>
        public WordpadPage Page
        {
            get { return Pages.Length > 0 ? Pages[0] : null; }
            set { Pages = new WordpadPage[] { value }; }
        }

        public object Data { get; set; }

        /// <summary>
        /// True for zones outside play: lobby, progress, paused and kick screens.
        /// </summary>
        public bool IsLobby { get; private set; }

        public void LinkTo(Zone zone, ZoneLinkEnum link)
        {
            links[link] = zone;
        }

        public Zone GetLinkedZone(ZoneLinkEnum link)
        {
            Zone zone;
            return links.TryGetValue(link, out zone) ? zone : null;
        }

        /// <summary>
        /// True when every link of the path exists, each followed from the zone the last one
        /// reached.
        /// </summary>
        public bool IsLinkedZone(params ZoneLinkEnum[] path)
        {
            Zone zone = this;
            foreach (ZoneLinkEnum link in path)
            {
                zone = zone.GetLinkedZone(link);
                if (zone == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
