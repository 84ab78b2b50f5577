/*
 * Turns typed characters into feed items. When no tile has focus, a key creates a feed item for
 * the current page, logs it and adds it to the shared collection. If the item lands on this page,
 * a focused tile is made for it and zoomed to. The key is then written into the focused tile and
 * synced. When the base keyboard behaviour destroys a tile, the view zooms out, the item leaves
 * the log and the destroyer finishes the removal.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
    internal class FeedKeyboardInputBehaviour : KeyboardInputBehaviour
    {
        readonly FeedItemCollection feedItems;
        readonly FeedTileDestroyer tileDestroyer;
        readonly IFeedItemSubmitInterface log;

        public FeedKeyboardInputBehaviour(FeedItemCollection feedItems, FeedTileDestroyer tileDestroyer, IFeedItemSubmitInterface log)
            : base(ActionOnEnterEnum.EndFocusAndZoomOut, ActionOnEmptyEnum.DestroyTile, CapsLockEnum.DontChange)
        {
            this.feedItems = feedItems;
            this.tileDestroyer = tileDestroyer;
            this.log = log;
        }


        public override void OnGameCommandKeyboardText(char text)
        {
            // If we're not working on an object at the moment...
            if (FocusObject == null)
            {
                FeedItem feedItem = new FeedItem();
                feedItem.Page = Game.PageIndex;

                log.SubmitFeedItem(feedItem);

                // Attempt to add it to page
                int itemIndex, pageIndex;
                if (feedItems.TryAdd(feedItem, out itemIndex, out pageIndex))
                {
                    // Then create a tile for it...
                    int? page = (feedItems.PageConnection == FeedPageConnectionEnum.Continous) ? null : (int?)Game.PageIndex;
                    // TryAdd reports where the item went. If it is not the current page, the item
                    // is taken out again and the keystroke is dropped by the early return.
                    if (pageIndex == Game.PageIndex)
                    {
                        FeedTileData tile = new FeedTileData(feedItem, itemIndex, page);
                        Game.ViewModel.Tiles.Add(tile);

                        Game.InvokeObjectEventTileCreate(tile);


                        // Focus on the new tile...
                        SetFocus(tile);

                        // And zoom to it...
                        Game.ZoomToObject(tile, null);
                    }
                    else
                    {
                        // It's not on this page, so remove it
                        feedItems.Remove(feedItem);
                        return;
                    }
                }
            }

            // Add text to the tile...
            AddOrInsertTextToTileWithFocus(text);

            // Casting null is allowed, so the check covers the case where no tile holds focus.
            var s = (FeedTileData)FocusObject;
            if (s != null) s.SyncChanges();
        }

        /// <summary>
        /// Runs after the base behaviour destroys a tile. The cast below assumes every such tile is
        /// a FeedTileData.
        /// </summary>
        protected override void OnTileDestroyed(TileData tile)
        {
            Game.ZoomOut();
            log.RemoveFeedItem(((FeedTileData)tile).FeedItem);
            tileDestroyer.PostTileDestroy(tile);
        }
    }
}
