/*
 * Collects short texts from webgame and wordpad players into the shared FeedItemCollection by the
 * same path as sketches: store the item, animate the chip, and, when placed, either show a tile on
 * the current page or clear the built flag of its page. Wordpad submits also count toward a
 * per-player submit limit that moves the player to the game-over zone, and a wordpad player on a
 * special page sets an insert character instead of submitting.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    internal class TextPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly FeedItemCollection feedItems;
        private readonly IFeedItemSubmitInterface log;
        private readonly TilePaletteBehaviourEnum paletteBehaviour;

        // Options
        private readonly SpinGameOption submitLimitProperty = new SpinGameOption(Xml.SubmitLimitProperty, 0, Resources.OptionTotalSubmitLimit, 0, 99, Resources.OptionUnlimited);
        private readonly SpinGameOption maxCharsProperty = new SpinGameOption(Xml.MaxCharsProperty, 140, Resources.OptionCharacterLimit, 1, 250);
        private readonly object dummyObject = new object();

        public TextPlayerSubmitBehaviour(FeedItemCollection feedItems, IFeedItemSubmitInterface log, TilePaletteBehaviourEnum paletteBehaviour)
        {
            this.feedItems = feedItems;
            this.log = log;
            this.paletteBehaviour = paletteBehaviour;
        }

        public override void OnWebgameCommandSubmitText(string content, int? page, int playerId)
        {
            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
                return;
            // The page comes from the client and may be null; ArrivalIndex is ChipId less one.
            FeedItem feedItem = new FeedItem() { ArrivalIndex = player.ChipId - 1, Title = content, Player = player, Page = page };
            FeedPosition position = feedItems.Add(feedItem);
            
            // Chip activity
            Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
            Game.InvokeChipEventMoveRight(player);

            // Validate
            int typeIndex;
            // Unplaced items skip the tile and progress steps but are still logged below.
            if (position != null)
            {
                if (position.IsOnNewPage)
                    Game.InvokeGameEventUpdateToolbar();

                if (position.Page == Game.PageIndex)
                {
                    // The per-player palette index here is playerId less one, while the wordpad
                    // path below uses ChipId less one.
                    typeIndex = paletteBehaviour == TilePaletteBehaviourEnum.SamePaletteIndexPerPage ? position.Page : playerId - 1;
                    FeedTileData tile = new FeedTileData(feedItem, position.Position, typeIndex);
                    Game.ViewModel.Tiles.Add(tile);
                    Game.InvokeObjectEventTileCreate(tile);
                }
                else
                    Game.ViewModel.SetPageBuilt(position.Page, false);

                Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameBrainstormTextsReceived, feedItems.Count), DisplayProgressEnum.HighPriorityTemporary);
            }
            log.SubmitFeedItem(feedItem);
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { TileBottomText = true, WebgameFore = true };
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimitProperty, maxCharsProperty };
        }

        public override void OnPlayerCommandSubmitText(WordpadPlayer player, string textContent, int fieldIndex)
        {
            // Players still in the lobby are ignored.
            if (player.CurrentZone.IsLobby)
                return;

            // Special page in use: the text becomes the player's insert character
            if (player.SpecialPage >= 0)
            {
                // Setting SpecialPage to -1 leaves the special page, so the player's next text is
                // submitted as a feed item.
                player.SpecialPage = -1;
                player.InsertChar = textContent;
                Game.InvokePlayerEventUpdate(player, dummyObject);
            }
            else
            {
                FeedItem feedItem = new FeedItem() { ArrivalIndex = player.ChipId - 1, Title = textContent, Player = player };
                // The page is the Index of the zone's Item when the zone holds one; otherwise it
                // stays null.
                if (player.CurrentZone != null && player.CurrentZone.Data is Item)
                    feedItem.Page = (player.CurrentZone.Data as Item).Index; 
                FeedPosition position = feedItems.Add(feedItem);

                // Chip activity
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                Game.InvokeChipEventMoveRight(player);

                // Validate
                int typeIndex;
                if (position != null)
                {
                    if (position.IsOnNewPage)
                        Game.InvokeGameEventUpdateToolbar();

                    if (position.Page == Game.PageIndex)
                    {
                        // With SamePaletteIndexPerPage the page number is the index; otherwise the
                        // player's ChipId less one.
                        typeIndex = paletteBehaviour == TilePaletteBehaviourEnum.SamePaletteIndexPerPage ? position.Page : player.ChipId - 1;
                        FeedTileData tile = new FeedTileData(feedItem, position.Position, typeIndex);
                        Game.ViewModel.Tiles.Add(tile);
                        Game.InvokeObjectEventTileCreate(tile);
                    }
                    else
                        Game.ViewModel.SetPageBuilt(position.Page, false);

                    // SubmitCount rises only for placed items. With a limit of 3, the third placed
                    // text sends the player to the game-over zone; 0 leaves the count unlimited.
                    player.SubmitCount++;
                    if (submitLimitProperty.Value != 0 && player.SubmitCount >= submitLimitProperty.Value)
                        player.CurrentZone = Game.ZoneMap.GameOver;
                    // The update is sent on every placed submit, carrying any zone change just
                    // made.
                    Game.InvokePlayerEventUpdate(player);

                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameBrainstormTextsReceived, feedItems.Count), DisplayProgressEnum.HighPriorityTemporary);
                }
                log.SubmitFeedItem(feedItem);
            }
        }
    }
}
