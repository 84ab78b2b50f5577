using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs the texts sent to a feed (brainstorms and news), one entry per item, with nothing
    /// marked. An item deleted from the board leaves the log too. The texts can be turned into
    /// new content.
    /// </summary>
    class TextFeedLogBehaviour : LogBehaviour, IFeedItemSubmitInterface
    {
        protected override PostHardRestartEnum InitializeMode
        {
            get { return PostHardRestartEnum.ContinueOldLog; }
        }

        protected override void Setup()
        {
            LogData.Title = Game.ReadableName;
            LogData.IsTextConvertable = true;
        }

        /// <summary>
        /// The context the item is filed under; none, unless a subclass files items by page.
        /// </summary>
        protected virtual LogContext GetContext(FeedItem item)
        {
            return null;
        }

        public virtual void SubmitFeedItem(FeedItem item)
        {
            LogData.Add(new LogItem(item.Player, GetContext(item), null, item) { IsTextConvertable = true });
        }

        public void RemoveFeedItem(FeedItem item)
        {
            LogData.Remove(item);
        }
    }
}
