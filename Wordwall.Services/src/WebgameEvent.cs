/*
 * Data-only event entry holding a time, process and thread numbers, a session id and a
 * description.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class WebgameEvent
    {
        public int WebgameEventId { get; set; }
        public DateTime TimeStamp { get; set; }
        public int Process { get; set; }
        public int Thread { get; set; }
        public int SessionId { get; set; }
        public string Description { get; set; }
    }
}
