/*
 * Data-only record of one game run: an instance string, the web game and session ids, a start
 * time, a duration count and a running flag.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class WebgameGame
    {
        public int WebgameGameId { get; set; }
        public string GameInstance { get; set; }
        public int WebgameId { get; set; }
        public int SessionId { get; set; }
        public DateTime TimeStamp { get; set; }
        public int Duration { get; set; }
        public bool IsRunning { get; set; }
    }
}
