/*
 * Records opinion-scale ratings, only while the timer runs and the tracker says the poll is in
 * progress, and keeps each tile's count and AveragePositionOnScale in step with the matched
 * results. A Wordpad player rates the tile of their current zone. They then move to the first
 * unrated tile in view-model order, or, when none is left, are rewarded and sent to the game-over
 * zone. A Webgame player submits ratings for every tile at once and is rewarded when they differ
 * from the stored ones. Restart removes the player's ratings from the results and recomputes every
 * tile before sending the player back to start.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Helpers;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class OpinionPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly MatchedResults results;
        private readonly IMultichoiceSubmitInterface log;
        private readonly InProgressTracker tracker;

        public OpinionPlayerSubmitBehaviour(MatchedResults results, IMultichoiceSubmitInterface log, InProgressTracker tracker)
        {
            this.results = results;
            this.log = log;
            this.tracker = tracker;
        }

        public override void OnPlayerCommandSelect(WordpadPlayer player, SelectEnum select)
        {
            if (select == SelectEnum.Restart)
            {
                // Clearing comes first, so the recomputed counts and averages no longer include
                // this player.
                results.ClearAnswers(player, Game.ViewModel.Tiles);
                foreach (OpinionSortTileData tile in Game.ViewModel.Tiles)
                {
                    ResponseHelper.UpdateTileCount(results, tile);
                    tile.AveragePositionOnScale = results.GetAverageCategory(tile);
                    Game.InvokeObjectEventUpdate(tile);
                }

                player.ClearGameData();
                player.CurrentZone = Game.ZoneMap.Start;
                Game.InvokePlayerEventUpdate(player, null);
            }
        }

        public override void OnPlayerCommandSubmitScale(WordpadPlayer player, int choice)
        {
            if (Game.IsTimerExpired || !tracker.IsInProgress)
            {
                return;
            }

            if (player == null)
            {
                return;
            }

            OpinionSortTileData previousTile = player.CurrentZone.Data as OpinionSortTileData;
            if (previousTile == null)
            {
                return;
            }

            int? previousChoice = results.GetAnswer(player, previousTile);
            // The log identifies the tile by its initial unsorted position.
            int tileIndex = previousTile.InitialUnsortedPosition;

            // Repeating the stored rating changes nothing and is not logged; a first rating always
            // passes, since null never equals choice.
            if (previousChoice == choice)
            {
                return;
            }

            log.SubmitMultichoice(player, choice, tileIndex);
            results.SetAnswer(player, previousTile, choice);

            // update the tile
            previousTile.AveragePositionOnScale = results.GetAverageCategory(previousTile);
            // The average and count are computed after SetAnswer, so they include the new rating.
            ResponseHelper.UpdateTileCount(results, previousTile);

            Game.InvokeObjectEventUpdate(previousTile);
            // check if more questions are available
            int? nextTileIndex = null;
            // The first null marks the next tile to rate, so [3, null, null] gives index 1; with
            // no null, nextTileIndex stays null.
            var answers = results.GetAnswers(player, Game.ViewModel.Tiles);
            int at = 0;
            foreach (int? answer in answers)
            {
                if (answer == null)
                {
                    nextTileIndex = at;
                    break;
                }
                at++;
            }

            // The answers are kept on the player as the full per-tile list, with nulls for unrated
            // tiles.
            player.Answers = answers;

            if (nextTileIndex == null)
            {
                // No other question available
                Game.InvokeChipEventMoveRight(player);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
                
                player.CurrentZone = Game.ZoneMap.GameOver;
            }
            else
            {
                // move the player to the next relevant tile
                TileData nextTile = Game.ViewModel.Tiles[nextTileIndex.Value];
                // The index comes from the answers list, so this relies on that list lining up
                // with ViewModel.Tiles.
                player.CurrentZone = Game.ZoneMap.FindZone(nextTile);
            }

            // This is raised in both branches, after the new zone is set.
            Game.InvokePlayerEventUpdate(player, null);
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

            // These are read before SetAnswers overwrites them, so the change test compares the
            // old ratings with the new ones.
            var previous = results.GetAnswers(player, Game.ViewModel.Tiles);

            results.SetAnswers(player, Game.ViewModel.Tiles, answers);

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
            foreach (OpinionSortTileData tile in Game.ViewModel.Tiles)
            {
                // All tiles are recomputed, since one submission can change every average.
                ResponseHelper.UpdateTileCount(results, tile);
                tile.AveragePositionOnScale = results.GetAverageCategory(tile);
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
