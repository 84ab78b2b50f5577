/*
 * Data-only log entry with an event id, process and thread numbers, a description and exception
 * text.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class WebgameAdmin
    {
        public int WebgameEventId { get; set; }
        /// <summary>
        /// This is an int, whereas WebgameEvent stores its TimeStamp as a DateTime.
        /// </summary>
        public int TimeStamp { get; set; }
        public int Thread { get; set; }
        public int Process { get; set; }
        public string Description { get; set; }
        public string Exception { get; set; }
    }
}
