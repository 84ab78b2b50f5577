/*
 * Records group-sorting poll answers, only while the timer runs and the tracker says the poll is
 * in progress. A Wordpad player answers the tile of their current zone one choice at a time, while
 * a Webgame player sends choices for all tiles at once. Each accepted answer is stored in the
 * matched results, logged, and reflected in the tile counts. Wordpad players are rewarded and sent
 * to the game-over zone once no tile is left unanswered. Webgame players are rewarded whenever
 * their submission differs from what was stored.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class GroupPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly MatchedResults results;
        private readonly IMultichoiceSubmitInterface log;
        private readonly InProgressTracker tracker;

        public GroupPlayerSubmitBehaviour(MatchedResults results, IMultichoiceSubmitInterface log, InProgressTracker tracker)
        {
            this.results = results;
            this.log = log;
            this.tracker = tracker;
        }

        public override void OnPlayerCommandPoll(WordpadPlayer player, int choice)
        {
            if (Game.IsTimerExpired || !tracker.IsInProgress)
            {
                return;
            }

            if (player == null)
            {
                return;
            }

            GroupListSortTileData previousTile = player.CurrentZone.Data as GroupListSortTileData;
            if (previousTile == null)
            {
                return;
            }

            int? previousChoice = results.GetAnswer(player, previousTile);
            // The log identifies the tile by its initial unsorted position, not by its place in
            // the tile list.
            int tileIndex = previousTile.InitialUnsortedPosition;

            // Re-sending the stored choice is ignored; a null previous answer never equals choice,
            // so a first answer always goes through.
            if (previousChoice == choice)
            {
                return;
            }

            log.SubmitMultichoice(player, choice, tileIndex);
            results.SetAnswer(player, previousTile, choice);

            // update the tile
            ResponseHelper.UpdateTileCount(results, previousTile);

            Game.InvokeObjectEventUpdate(previousTile);

            // check if there are other questions available

            bool noNextTile = true;
            // Answers come back per tile in view-model order, and any null marks a tile still
            // unanswered; for example, [2, null, 1] keeps the player in play with their zone
            // unchanged.
            List<int?> answers = results.GetAnswers(player, Game.ViewModel.Tiles);
            foreach (int? answer in answers)
            {
                if (answer == null)
                {
                    noNextTile = false;
                    break;
                }
            }

            if (noNextTile)
            {
                // No other question available
                Game.InvokeChipEventMoveRight(player);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
                
                player.CurrentZone = Game.ZoneMap.GameOver;
                Game.InvokePlayerEventUpdate(player, null);
            }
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

            int?[] answers = ResponseHelper.MinusOneChoicesToNulls(choices);

            // These are read before SetAnswers overwrites them, so the change test below compares
            // the old answers with the new ones.
            List<int?> previous = results.GetAnswers(player, Game.ViewModel.Tiles);

            results.SetAnswers(player, Game.ViewModel.Tiles, answers);

            // Here the logged index is the position in the submitted array.
            int tileIndex = 0;
            foreach (int? answer in answers)
            {
                if (answer.HasValue)
                {
                    log.SubmitMultichoice(player, answer.Value, tileIndex);
                }

                tileIndex++;
            }

            // Display the tiles
            foreach (GroupListSortTileData tile in Game.ViewModel.Tiles)
            {
                // Every tile is refreshed because one submission can change the counts on all of
                // them.
                ResponseHelper.UpdateTileCount(results, tile);
                Game.InvokeObjectEventUpdate(tile);
            }

            if (ResponseHelper.HaveChoicesChanged(previous, answers))
            {
                Game.InvokeChipEventMoveRight(player);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
            }
        }
    }
}
