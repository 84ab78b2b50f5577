/*
 * Data-only session record: session id, time, duration, game and player counts, user and licence
 * ids, teacher and school names, a code string, name mode, a last-polled time and a running flag.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class WebgameSession
    {
        public int WebgameSessionId { get; set; }
        public int SessionId { get; set; }
        public DateTime TimeStamp { get; set; }
        public int Duration { get; set; }
        public int Games { get; set; }
        public int Players { get; set; }
        public int UserId { get; set; }
        public int LicenceId { get; set; }
        public string Teacher { get; set; }
        public string School { get; set; }
        public string Code { get; set; }
        public int NameMode { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue until the first assignment.
        /// </summary>
        public DateTime LastPolled { get; set; }
        public bool IsRunning { get; set; }
    }
}
