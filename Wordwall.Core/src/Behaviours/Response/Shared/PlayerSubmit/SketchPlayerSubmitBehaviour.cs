/*
 * Takes a sketch from a webgame player, stores it as a feed item in the shared FeedItemCollection
 * and animates the player's chip. When the collection gives the item a position, a tile is made
 * for it if it lands on the page now shown, and otherwise its page is marked not built. Every
 * sketch is logged, whether placed or not, and the theme must support webgame sketching and sketch
 * tiles.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    internal class SketchPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly FeedItemCollection feedItems;
        private readonly IFeedItemSubmitInterface log;
        private readonly TilePaletteBehaviourEnum paletteBehaviour;
        private readonly SpinGameOption submitLimitProperty = new SpinGameOption(Xml.SubmitLimitProperty, 0, Resources.OptionTotalSubmitLimit, 0, 99, Resources.OptionUnlimited);

        public SketchPlayerSubmitBehaviour(FeedItemCollection feedItems, IFeedItemSubmitInterface log, TilePaletteBehaviourEnum paletteBehaviour)
        {
            this.feedItems = feedItems;
            this.log = log;
            this.paletteBehaviour = paletteBehaviour;
        }

        public override void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId)
        {
            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
                return;
            // ArrivalIndex is ChipId less one, so chip 1 gives 0; the page comes from the client
            // and may be null.
            FeedItem feedItem = new FeedItem() { ArrivalIndex = player.ChipId - 1, ImageData = lines, Player = player, Page = page };
            // A null position means the item was not placed: no tile, toolbar update or progress
            // message follows, but it is still logged.
            FeedPosition position = feedItems.Add(feedItem);
            
            // Chip activity
            Game.InvokeChipEventAnimate(player, ChipAnimateEnum.BigReward);
            Game.InvokeChipEventMoveRight(player);

            // Validate
            int typeIndex;
            if (position != null)
            {
                // A placement that opens a new page also refreshes the toolbar.
                if (position.IsOnNewPage)
                    Game.InvokeGameEventUpdateToolbar();

                // Only items on the page now shown get a tile; for any other page, its built flag
                // is cleared instead.
                if (position.Page == Game.PageIndex)
                {
                    // With SamePaletteIndexPerPage every sketch on a page shares that page's
                    // index, so page 2 gives 2; otherwise each player keeps one index, playerId
                    // less one.
                    typeIndex = paletteBehaviour == TilePaletteBehaviourEnum.SamePaletteIndexPerPage ? position.Page : playerId - 1;
                    SketchFeedTileData tile = new SketchFeedTileData(feedItem, position.Position, typeIndex);
                    Game.ViewModel.Tiles.Add(tile);
                    Game.InvokeObjectEventTileCreate(tile);
                }
                else
                    Game.ViewModel.SetPageBuilt(position.Page, false);

                // The message shows the total number of items in the collection, not just this
                // player's.
                Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameBrainstormSketchesReceived, feedItems.Count), DisplayProgressEnum.HighPriorityTemporary);
            }
            log.SubmitFeedItem(feedItem);
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities 
            { 
                TileBottomText = true, 
                WebgameFore = true, 
                WebgameSketch = true,
                SketchTile = true
            };
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimitProperty };
        }
    }
}
