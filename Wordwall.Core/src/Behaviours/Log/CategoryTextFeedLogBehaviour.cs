using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Log.Data;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs a category brainstorm: one context per category, each text filed under the category
    /// (page) it was sent to.
    /// </summary>
    class CategoryTextFeedLogBehaviour : TextFeedLogBehaviour
    {
        protected override void Setup()
        {
            base.Setup();
            foreach (var category in Game.ContentData.Items)
            {
                LogData.AddContext(category.Text ?? string.Empty);
            }
        }

        protected override LogContext GetContext(FeedItem item)
        {
            if (item.Page.HasValue && item.Page.Value >= 0 && item.Page.Value < LogData.Contexts.Count)
            {
                return LogData.Contexts[item.Page.Value];
            }
            return null;
        }
    }
}
