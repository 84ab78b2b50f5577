/*
 * Takes free-text answers from players and adds each one as a tile on the host's tile toolbar,
 * with a reward animation, a log entry and a submitted notice. Webgame players come through
 * OnWebgameCommandSubmitText, which applies no submit limit. Wordpad players come through
 * OnPlayerCommandSubmitText, which also handles a pending special page and the total submit limit.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using Xml = MILATOR.Wordwall.Core.Properties.Xml;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Localization;
using System.Collections.Generic;
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    internal class SpiderTextToolbarPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly ITextObjectSubmitInterface log;
        /// <summary>
        /// A value of 0 means no limit, since the check below applies the limit only when the value
        /// is non-zero.
        /// </summary>
        private readonly SpinGameOption submitLimitProperty = new SpinGameOption(Xml.SubmitLimitProperty, 0, Resources.OptionTotalSubmitLimit, 0, 99, Resources.OptionUnlimited, false);
        private readonly SpinGameOption maxCharsProperty = new SpinGameOption(Xml.MaxCharsProperty, 140, Resources.OptionCharacterLimit, 1, 250);
        /// <summary>
        /// Passed as the update argument when a special page is closed, where the other updates in
        /// this class pass null.
        /// </summary>
        private readonly object dummyObject = new object();

        public SpiderTextToolbarPlayerSubmitBehaviour(ITextObjectSubmitInterface log)
        {
            this.log = log;
        }

        public override void OnWebgameCommandSubmitText(string content, int? page, int playerId)
        {
            var player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
            {
                return;
            }

            Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
            Game.InvokeChipEventMoveRight(player);

            // The tile's owner index is the player id minus one.
            var tile = new SpiderTileData(content, playerId - 1);

            Game.InvokeGameEventAddToTileToolbar(tile);
            log.SubmitTextAnswer(player, content);
            ResponseHelper.DisplayPlayerSubmitted(Game, player);
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new[] { submitLimitProperty, maxCharsProperty };
        }

        public override void OnPlayerCommandSubmitText(WordpadPlayer player, string textContent, int fieldIndex)
        {
            if (player.CurrentZone.IsLobby) return;

            // With a special page pending, the text is stored as InsertChar and the page is
            // closed; nothing is submitted and SubmitCount stays the same.
            if (player.SpecialPage >= 0)
            {
                player.SpecialPage = -1;
                player.InsertChar = textContent;

                Game.InvokePlayerEventUpdate(player, dummyObject);
                return;
            }
            // The count is checked before it is raised. With a limit of 3 the first three texts
            // are accepted, and the fourth moves the player to the game-over zone without being
            // submitted.
            if (submitLimitProperty.Value != 0 && player.SubmitCount >= submitLimitProperty.Value)
            {
                player.CurrentZone = Game.ZoneMap.GameOver;

                Game.InvokePlayerEventUpdate(player, null);
                return;
            }

            player.SubmitCount += 1;

            Game.InvokePlayerEventUpdate(player, null);

            Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
            Game.InvokeChipEventMoveRight(player);

            // Here the owner index comes from the chip id minus one rather than from a player id.
            var tile = new SpiderTileData(textContent, player.ChipId - 1);

            Game.InvokeGameEventAddToTileToolbar(tile);
            log.SubmitTextAnswer(player, textContent);
            ResponseHelper.DisplayPlayerSubmitted(Game, player);
        }
    }
}
