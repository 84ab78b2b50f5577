/*
 * Removes a destroyed feed tile's item from the feed and closes the gap on the current page. The
 * work runs in a ThreadManager Execute handler, which first renumbers the remaining tiles in list
 * order. Continuous feeds then top the page up with new tiles, mark later pages unbuilt and
 * refresh the toolbar. The panel is rearranged only if a tile moved or was added.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Webgame;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed
{
    internal class FeedTileDestroyer
    {
        private WordwallGame game;
        private FeedItemCollection feedItems;

        private ILogBehaviour log;

        public FeedTileDestroyer(WordwallGame game, FeedItemCollection feedItems)
        {
            this.game = game;
            this.feedItems = feedItems;
        }

        public void PostTileDestroy(TileData destroyedTile)
        {
            // The cast throws if a tile of another type is passed.
            var feedTile = (FeedTileData)destroyedTile;

            var manager = new ThreadManager(1000, 1, ThreadProtectionEnum.Page);

            manager.Execute +=
                (s, e) =>
                {
                    feedItems.Remove(feedTile.FeedItem);

                    int position = 0;
                    bool needsArrange = false;
                    // Each tile is cast to FeedTileData, and positions become consecutive from
                    // zero in list order. For tiles at 0, 2 and 3, the last two become 1 and 2 and
                    // an arrange is requested.
                    foreach (FeedTileData tile in game.ViewModel.Tiles)
                    {
                        if (tile.Position != position)
                        {
                            needsArrange = true;
                            tile.Position = position;
                        }
                        position++;
                    }

                    if (feedItems.PageConnection == FeedPageConnectionEnum.Continous)
                    {
                        // position now equals the number of tiles, so the loop creates tiles from
                        // there up to the page's count; with 3 tiles and a count of 5, items 3 and
                        // 4 get new tiles.
                        var wildcardCount = feedItems.GetCount(game.PageIndex);

                        while (position < wildcardCount)
                        {
                            FeedItem item = feedItems.GetItem(position, game.PageIndex);

                            var tile = new FeedTileData(item, position);
                            game.ViewModel.Tiles.Add(tile);
                            game.InvokeObjectEventTileCreate(tile);

                            position++;
                            needsArrange = true;
                        }

                        // Every page after the current one is flagged unbuilt, while the current
                        // page has just been filled in place above.
                        for (int i = game.PageIndex + 1; i < game.PageCount; i++)
                            game.ViewModel.SetPageBuilt(i, false);

                        game.InvokeGameEventUpdateToolbar();
                    }

                    if (needsArrange)
                        game.InvokePanelEventArrange(AnimationEnum.Animated);
                };

            manager.Start();
        }
    }
}
