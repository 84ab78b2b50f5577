/*
 * Data-only record of a web game: title, description, data string, user and licence ids, template
 * and game ids, name mode, creation time, resource id and an online flag.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Webgame
    {
        public int WebgameId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Stored as one plain string, with no parsing or checks here.
        /// </summary>
        public string Data { get; set; }
        public int UserId { get; set; }
        public int LicenceId { get; set; }
        public int TemplateId { get; set; }
        public int GameId { get; set; }
        public int NameMode { get; set; }
        public DateTime Created { get; set; }
        public string ResourceId { get; set; }
        public bool IsOnline { get; set; }
    }
}
