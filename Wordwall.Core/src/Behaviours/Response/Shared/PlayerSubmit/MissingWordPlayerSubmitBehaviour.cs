/*
 * Handles a webgame player's missing-word answer submission. It stores the answers against the
 * tiles, logs each filled slot and refreshes every tile's count. Only when the answer differs from
 * the player's previous one does it move, reward and announce that player's chip. Submissions are
 * ignored after the timer expires, while the shared InProgressTracker reports the round stopped,
 * or for an unknown player id.
 */
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class MissingWordPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly MatchedResults results;
        private readonly IMultichoiceSubmitInterface log;
        private readonly InProgressTracker tracker;
        public MissingWordPlayerSubmitBehaviour(MatchedResults results, IMultichoiceSubmitInterface log, InProgressTracker tracker)
        {
            this.results = results;
            this.log = log;
            this.tracker = tracker;
        }


        public override void OnWebgameCommandSubmitChoices(int[] choices, int? page, int playerId)
        {
            if (Game.IsTimerExpired || !tracker.IsInProgress)
            {
                return;
            }

            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
            {
                return;
            }

            int?[] answer = ResponseHelper.ShiftChoicesForUnsorted(choices);

            // The old answers are read before SetAnswers overwrites them, so HaveChoicesChanged
            // below compares the previous submission with the new one.
            List<int?> oldAnswer = results.GetAnswers(player, Game.ViewModel.Tiles);
            results.SetAnswers(player, Game.ViewModel.Tiles, answer);

            // Position counts every slot, null or not, so logged positions keep their slot
            // indexes: answers [2, null, 0] log choice 2 at position 0 and choice 0 at position 2.
            int position = 0;
            foreach (int? i in answer)
            {
                if (i != null)
                {
                    log.SubmitMultichoice(player, i.Value, position);
                }

                position++;
            }

            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                // Every tile must implement IAnswerableTileData or this cast throws.
                ResponseHelper.UpdateTileCount(results, (IAnswerableTileData)tile);
                Game.InvokeObjectEventUpdate(tile);
            }

            if (ResponseHelper.HaveChoicesChanged(oldAnswer, answer))
            {
                Game.InvokeChipEventMoveRight(player);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
            }

        }

        public override void OnPlayerCommandPoll(WordpadPlayer player, int index)
        {
        }
    }
}
