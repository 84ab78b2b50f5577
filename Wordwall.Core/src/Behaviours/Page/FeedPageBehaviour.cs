using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// The pages of a feed: as many as the feed collection holds, growing as items arrive.
    /// </summary>
    internal class FeedPageBehaviour : PageBehaviour
    {
        private readonly FeedItemCollection feedCollection;

        public FeedPageBehaviour(FeedItemCollection feedCollection)
        {
            this.feedCollection = feedCollection;
        }

        public override int PageCount
        {
            get { return feedCollection.PageCount; }
        }
    }
}
