/*
 * Buffers incoming web-feed items and releases the oldest one on each Execute tick of a
 * ThreadManager created and started in the constructor with minimumSubmissionGapInMillis. Each
 * released item is logged, then offered to the FeedItemCollection. A placed item gets a tile when
 * it falls on the current page, and when the page count changes a page is added and the toolbar
 * refreshed.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webfeed.Submit
{
    internal class WebfeedSubmitBehaviour : SilentBehaviour, IWebfeedSubmitBehaviour
    {
        // Buffering items
        private readonly List<FeedItem> buffer;

        // Helpers - pass in as opposed to recreating
        private readonly FeedItemCollection feedItems;

        // Internals
        private readonly IFeedItemSubmitInterface log;

        public WebfeedSubmitBehaviour(IFeedItemSubmitInterface log, FeedItemCollection feedItems, int minimumSubmissionGapInMillis)
        {
            this.feedItems = feedItems;
            this.buffer = new List<FeedItem>();
            this.log = log;
            // The manager starts in the constructor, so ticks can run before any item arrives; an
            // empty buffer makes Tick return at once.
            ThreadManager thread = new ThreadManager(minimumSubmissionGapInMillis, Int32.MaxValue, ThreadProtectionEnum.Page);
            thread.Execute += (s, e) => this.Tick();
            thread.Start();
        }

        public void OnWebfeedCommandSubmit(FeedItem feedItem)
        {
            // Submit and Tick both lock the buffer, so an add and a remove never interleave.
            lock (buffer)
            {
                buffer.Add(feedItem);
                // The image is preloaded on arrival, before the item leaves the buffer.
                if (feedItem.ImageUrl != null)
                    Game.InvokeObjectEventPreloadImage(feedItem.ImageUrl);
            }
        }

        private void Tick()
        {
            FeedItem feedItem;
            lock (buffer)
            {
                // Only one item leaves per tick, oldest first, so a burst of submits is shown one
                // at a time.
                if (buffer.Count > 0)
                {
                    feedItem = buffer[0];
                    buffer.RemoveAt(0);
                }
                else
                    return;
            }

            // Logging comes before TryAdd, so items that are not placed are still logged.
            log.SubmitFeedItem(feedItem);

            // The page count is read before TryAdd; a different count afterwards means this item
            // opened a page.
            int startPageCount = Game.PageCount;
            int position, page;
            if (feedItems.TryAdd(feedItem, out position, out page))
            {
                if (page == Game.PageIndex)
                {
                    // Unlike the player-submit paths, the tile gets a null palette index.
                    FeedTileData tile = new FeedTileData(feedItem, position, null);
                    Game.ViewModel.Tiles.Add(tile);
                    Game.InvokeObjectEventTileCreate(tile);
                }
                if (startPageCount != Game.PageCount)
                {
                    Game.ViewModel.AddPage();
                    Game.InvokeGameEventUpdateToolbar();
                }
                string messageText = String.Format(Resources.GameFeedSubmissionCount, feedItems.Count);
                Game.InvokeGameEventDisplayProgress(messageText, DisplayProgressEnum.LowPriority);
            }
        }
    }
}
