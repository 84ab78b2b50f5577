/*
 * Plain data holder for one feed entry: text, link, image details, an optional publish date and
 * page, arrival order, the Player it belongs to and a disabled flag.
 */
using System;

namespace MILATOR.Response.Core
{
    public class FeedItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string LinkUrl { get; set; }
        public string ImageUrl { get; set; }
        public object ImageData { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public string Guid { get; set; }
        public DateTime? Published { get; set; }
        public int? Page { get; set; }
        public int ArrivalIndex { get; set; }
        public Player Player { get; set; }
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Returns Title, so lists and debuggers show the entry by its title, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
