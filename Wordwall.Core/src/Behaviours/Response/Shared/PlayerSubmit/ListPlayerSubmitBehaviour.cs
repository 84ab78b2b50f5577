/*
 * Records list-ranking answers: Webgame players send one full submission, and Wordpad players pick
 * one item at a time until every position is filled. Submissions are stored in the matched results
 * and logged per index, tile counts are refreshed, and a player whose answers changed is moved
 * right and rewarded. When isArbitary is set, each tile's CorrectAnswerPosition is rebuilt from
 * the summed answers of all players before counts are drawn. Wordpad players go to the game-over
 * zone after a full submission.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using System.Collections.Generic;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Behaviours.Helpers;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class ListPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        /// <summary>
        /// Also decides whether a Wordpad pick is translated from a display slot to a correct
        /// position (only when false) and whether counts get the extra last-index argument (only
        /// when true).
        /// </summary>
        private readonly bool isArbitary;
        private readonly MatchedResults results;
        private readonly IMultichoiceSubmitInterface log;
        private readonly InProgressTracker tracker;


        public ListPlayerSubmitBehaviour(MatchedResults results, bool isArbitary, IMultichoiceSubmitInterface log, InProgressTracker tracker)
        {
            this.results = results;
            this.isArbitary = isArbitary;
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

            // Choices are converted with ResponseHelper.ShiftChoicesForUnsorted, and null entries
            // are skipped when logging.
            int?[] answers = ResponseHelper.ShiftChoicesForUnsorted(choices);

            List<int?> previous = results.GetAnswers(player, Game.ViewModel.Tiles);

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

            // Reordering comes after SetAnswers so that the new answers count towards the scores.
            if (isArbitary)
            {
                ReorderBasedOnScore();
            }

            // Display the tiles
            int calc = answers.Length - 1;
            // calc is the last index of the submission, so 5 answers give 4, and it is passed only
            // in the arbitrary case.
            foreach (ListSortTileData tile in Game.ViewModel.Tiles)
            {
                if (isArbitary)
                {
                    ResponseHelper.UpdateTileCount(results, tile, calc);
                }
                else
                {
                    ResponseHelper.UpdateTileCount(results, tile);
                }

                Game.InvokeObjectEventUpdate(tile);
            }

            if (ResponseHelper.HaveChoicesChanged(previous, answers))
            {
                Game.InvokeChipEventMoveRight(player);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
            }
        }

        /// <summary>
        /// Sums every stored answer per tile across all players, sorts the tiles by ascending sum
        /// and numbers them from 0. For example, sums A=3, B=1, C=5 give B=0, A=1, C=2. List.Sort
        /// is unstable, so tiles with equal sums may come in either order.
        /// </summary>
        private void ReorderBasedOnScore()
        {
            Dictionary<ObjectData, int> scoreMap = new Dictionary<ObjectData, int>();
            List<TileData> sortedTiles = new List<TileData>(Game.ViewModel.Tiles);

            foreach (TileData t in sortedTiles)
            {
                // Each tile starts at zero, so a tile nobody has answered still gets a score and
                // ranks first.
                scoreMap[t] = 0;
            }

            results.ForEachResult((player, tile, answer) => scoreMap[tile] += answer);
            sortedTiles.Sort((t1, t2) => scoreMap[t1].CompareTo(scoreMap[t2]));

            int i = 0;
            foreach (ListSortTileData t in sortedTiles)
            {
                t.CorrectAnswerPosition = i++;
            }
        }

        /// <summary>
        /// Restart clears only the player's own data and returns them to the start zone; the stored
        /// results stay as they are, and other selections are ignored.
        /// </summary>
        public override void OnPlayerCommandSelect(WordpadPlayer player, SelectEnum select)
        {
            if (select == SelectEnum.Restart)
            {
                player.ClearGameData();
                player.CurrentZone = Game.ZoneMap.Start;
                Game.InvokePlayerEventUpdate(player, null);
            }
        }

        public override void OnPlayerCommandSubmitChoices(WordpadPlayer player, bool[] isChecked, int selectedIndex)
        {
            int size = Game.ViewModel.Tiles.Count;

            // With fixed positions, the picked display slot is swapped for the matching tile's
            // CorrectAnswerPosition; if no tile matches, selectedIndex is used as it is.
            if (!isArbitary)
            {
                // This is the unsorted position, we need to get the correct answer position
                foreach (ListSortTileData tile in Game.ViewModel.Tiles)
                {
                    if (tile.UnsortedPosition == selectedIndex)
                    {
                        selectedIndex = tile.CorrectAnswerPosition;
                        break;
                    }
                }
            }

            if (player.Answers.Contains(selectedIndex))
            { 
                return; 
            }

            player.Answers.Add(selectedIndex);
            // With 4 tiles and picks [2, 0, 3], the count is 3 and 3 + 1 == 4, so the loop adds
            // the one missing index, 1; with a single tile, the first pick already fills the list.
            if (player.Answers.Count + 1 == size)
            {
                // On the penultimate answer we fill in the last answer (which is the only one left not submitted)
                for (int i = 0; i < size; i++)
                {
                    if (!player.Answers.Contains(i))
                    {
                        player.Answers.Add(i);
                        break;
                    }
                }
            }
            if (player.Answers.Count == size)
            {
                // Previous answers are read before SetAnswers replaces them with the picks, kept
                // in the order they were made.
                List<int?> previous = results.GetAnswers(player, Game.ViewModel.Tiles);

                results.SetAnswers(player, Game.ViewModel.Tiles, player.Answers);

                int tileIndex = 0;
                foreach (int? answer in player.Answers)
                {
                    if (answer.HasValue)
                    {
                        log.SubmitMultichoice(player, answer.Value, tileIndex);
                    }
                    tileIndex++;
                }

                if (isArbitary)
                {
                    ReorderBasedOnScore();
                }

                // Display the tiles
                int calc = player.Answers.Count - 1;
                foreach (ListSortTileData tile in Game.ViewModel.Tiles)
                {
                    if (isArbitary)
                    {
                        ResponseHelper.UpdateTileCount(results, tile, calc);
                    }
                    else
                    {
                        ResponseHelper.UpdateTileCount(results, tile);
                    }

                    Game.InvokeObjectEventUpdate(tile);
                }

                if (ResponseHelper.HaveChoicesChanged(previous, player.Answers))
                {
                    Game.InvokeChipEventMoveRight(player);
                    Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                    ResponseHelper.DisplayPlayerSubmitted(Game, player);
                }

                // The player goes to the game-over zone after a full submission, whether or not
                // the answers changed.
                player.CurrentZone = Game.ZoneMap.GameOver;
                Game.InvokePlayerEventUpdate(player, null);
            }
            else
            {
                // The partial list goes with the update, so the picks made so far travel to the
                // player.
                Game.InvokePlayerEventUpdate(player, player.Answers);
            }
        }

    }
}
