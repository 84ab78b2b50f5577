/*
 * An immutable record of a feed item's position and page, with a flag for whether it falls on a
 * new page.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed
{
    internal class FeedPosition
    {
        public FeedPosition(int position, int page, bool isOnNewPage)
        {
            Page = page;
            Position = position;
            IsOnNewPage = isOnNewPage;
        }

        public int Page { get; private set; }

        public int Position { get; private set; }

        public bool IsOnNewPage { get; private set; }
    }
}
