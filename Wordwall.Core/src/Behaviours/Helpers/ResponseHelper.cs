/*
 * Static helpers that turn collected player responses into what is shown on tiles and where player
 * chips go. The UpdateTileCount overloads and UpdateTileResults read a results object, usually by
 * walking every (player, object, answer) entry with ForEachResult, and write counts into a tile's
 * bottom texts and glyphs. The chip methods loop over every registered player and raise exactly
 * one move event each: onto an object, to the left or to the right. Further helpers convert raw
 * choice arrays to nullable form, compare answer sequences, and sort and announce the leaderboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Results;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    static class ResponseHelper
    {
        /// <summary>
        /// A sum of -1 clears the secondary text rather than showing "-1"; objects that are not
        /// tiles are left unchanged.
        /// </summary>
        public static void SetVoteText(ObjectData obj, int sum)
        {
            if (obj is TileData)
            {
                obj.AsTile.SecondaryBottomText = sum == -1 ? null : sum.ToString();
            }
        }

        /// <summary>
        /// Returns the letter that represents the given index when arranged alphabetically by column.
        /// 
        /// When the count exceeds the length of the alphabet, the items are divided into columns
        /// and a two letter code is returned: the column letter followed by the row letter.
        /// </summary>
        public static string GetPollLetter(int index, int count = 0) // count is the total count
        {
            // With the default count of 0, or any count up to the alphabet length, a single letter
            // for the index is returned.
            int len = FontHelper.PollAlphabet.Length;

            if (count <= len)
            {
                return index.ToLetter(FontHelper.PollAlphabet);
            }

            // Columns

            int colCount = count / len + 1;

            // Rows

            int rowCount = (count + colCount - 1) / colCount;

            // Items fill the first column top to bottom before moving on. For example, with a
            // ten-letter alphabet and count 25: colCount = 25 / 10 + 1 = 3 and rowCount = (25 + 2)
            // / 3 = 9, so index 20 gives colIndex 2 and rowIndex 2.
            int colIndex = index / rowCount;
            int rowIndex = index % rowCount;

            // The row letter is offset by colCount so row letters come after the letters used for
            // columns; in the example above, index 20 yields the letters for 2 and for 5.
            return colIndex.ToLetter(FontHelper.PollAlphabet) + (rowIndex + colCount).ToLetter(FontHelper.PollAlphabet);
        }

        /// <summary>
        /// Treats each answer on this tile as a rank where 0 is best, earning maxScore minus the
        /// answer. For example, maxScore 3 with answers 0 and 2 gives total 2 and 3 + 1 = 4 points.
        /// </summary>
        public static void UpdateTileCount(MatchedResults results, TileData tile, int maxScore)
        {
            int total = 0;
            int points = 0;

            results.ForEachResult((player, obj, answer) =>
            {
                if (obj == tile)
                {
                    total++;
                    points += maxScore - answer;
                }
            });

            tile.PrimaryBottomText = total.ToString();
            tile.SecondaryGlyph = GlyphEnum.Collapsed;

            // With no positive maxScore the points line would mean nothing, so the secondary text
            // repeats the response count instead.
            if (maxScore > 0)
            {
                tile.SecondaryBottomText = string.Format("{0} points", points);
            }
            else
            {
                tile.SecondaryBottomText = tile.PrimaryBottomText;
            }
        }

        /// <summary>
        /// Shows a total of "0" and a split of "0|0" through the private count overload.
        /// </summary>
        public static void ResetCorrectAndIncorrect(TileData tile)
        {
            ResponseHelper.UpdateTileCount(0, 0, tile);
        }

        public static void UpdateTileCount(LabelResults results, LabelTileData tile)
        {
            // The tile's primary text is the sum the results object reports for it, so the count
            // rule lives in LabelResults.GetSum.
            tile.PrimaryBottomText = results.GetSum(tile).ToString();
        }

        public static void UpdateTileCount(MatchedResults results, LabelTileData tile)
        {
            tile.PrimaryBottomText = results.GetSum(tile).ToString();
        }

        public static void UpdateTileCount(MatchedResults results, CategorizeTileData tile)
        {
            tile.PrimaryBottomText = results.GetSum(tile).ToString();
        }

        /// <summary>
        /// Sets the overall count first, then builds a per-category breakdown in the secondary
        /// text.
        /// </summary>
        public static void UpdateTileCount(MatchedResults results, CategorizeTileData tile, int categoryCount)
        {
            UpdateTileCount(results, tile);

            int[] subtotals = new int[categoryCount];
            results.ForEachResult((player, obj, answer) =>
            {
                // Answers outside 0 to categoryCount - 1 are ignored, so they never index past the
                // subtotals array.
                if (obj == tile && answer >= 0 && answer < categoryCount)
                {
                    subtotals[answer]++;
                }
            });

            // The subtotals are joined with "-", for example "2-0-1" for three categories. When
            // categoryCount is 0 the loop never runs and the text becomes null.
            string s = null;

            foreach (int val in subtotals)
            {
                if (s == null)
                {
                    s = val.ToString();
                }
                else
                {
                    s = s + "-" + val;
                }
            }

            tile.SecondaryBottomText = s;
        }

        /// <summary>
        /// Counts matching answers as correct, while answers below zero, which mark no choice, are
        /// left out of the incorrect count.
        /// </summary>
        public static void UpdateTileResults(MatchedResults results, LabelTileData tile)
        {
            int correct = 0;
            int incorrect = 0;

            results.ForEachResult((player, obj, answer) =>
            {
                if (obj == tile)
                {
                    if (tile.CorrectAnswer.Index == answer)
                    {
                        correct++;
                    }
                    else
                    {
                        if (answer >= 0) // Not -1
                        {
                            incorrect++;
                        }
                    }
                }
            });

            tile.PrimaryGlyph = GlyphEnum.CorrectAndIncorrect;
            // The result is shown as "correct|incorrect", for example "3|1".
            tile.PrimaryBottomText = correct.ToString() + "|" + incorrect.ToString();
        }

        /// <summary>
        /// Each answer on the tile counts toward the total, split by the tile's own IsAnswerCorrect
        /// test.
        /// </summary>
        public static void UpdateTileCount(MatchedResults results, IAnswerableTileData tile)
        {
            int correct = 0, incorrect = 0;
            results.ForEachResult((player, obj, answer) =>
            {
                if (obj == tile)
                {
                    if (tile.IsAnswerCorrect(answer))
                    {
                        correct++;
                    }
                    else
                    {
                        incorrect++;
                    }
                }
            });

            ResponseHelper.UpdateTileCount(correct, incorrect, tile as TileData);
        }

        /// <summary>
        /// Writes the combined total as the primary text and the "correct|incorrect" split beside
        /// the correct/incorrect glyph.
        /// </summary>
        static void UpdateTileCount(int correct, int incorrect, TileData tile)
        {
            int total = correct + incorrect;
            tile.PrimaryBottomText = total.ToString();
            tile.SecondaryGlyph = GlyphEnum.CorrectAndIncorrect;
            tile.SecondaryBottomText = correct.ToString() + "|" + incorrect.ToString();
        }

        public static void UpdateTileCount(MatchedResults results, OpinionSortTileData tile)
        {
            int total = results.GetSum(tile);
            // The same total is written to both the primary and the secondary text.
            tile.PrimaryBottomText = tile.SecondaryBottomText = total.ToString();
        }

        public static void UpdateTileCount(ISelectionResults results, TileData tile)
        {
            int sum = results.GetSum(tile);
            tile.SecondaryBottomText = sum.ToString();
        }

        /// <summary>
        /// Players with no selection go left. When tile is null every player with a selection moves
        /// onto the tile they chose. Otherwise only players who chose this tile move onto it, and
        /// the rest go right.
        /// </summary>
        public static void MoveChipsToResult(WordwallGame game, ISelectionResults results, ObjectData tile)
        {
            foreach (Player player in game.Register.Players)
            {
                ObjectData selectedTile = results.GetSelection(player);

                if (selectedTile == null)
                {
                    game.InvokeChipEventMoveLeft(player);
                }
                else if (tile == null)
                {
                    game.InvokeChipEventMove(player, selectedTile);
                }
                else if (selectedTile == tile)
                {
                    game.InvokeChipEventMove(player, selectedTile);
                }
                else
                {
                    game.InvokeChipEventMoveRight(player);
                }
            }
        }

        /// <summary>
        /// Players who answered this tile move onto the label at their answer index, so each answer
        /// must be a valid index into labels. Players with no answer here go left. When tile is
        /// null, players go right if they gave any answer at all and left otherwise.
        /// </summary>
        public static void MoveChipsToResult(WordwallGame game, MatchedResults results, ObjectData tile, ObjectData[] labels)
        {
            foreach (Player player in game.Register.Players)
            {
                int? answer = results.GetAnswer(player, tile);

                if (answer == null)
                {
                    if (tile == null)
                    {
                        if (results.GetAnyAnswer(player))
                        {
                            game.InvokeChipEventMoveRight(player);
                        }
                        else
                        {
                            game.InvokeChipEventMoveLeft(player);
                        }
                    }
                    else
                    {
                        game.InvokeChipEventMoveLeft(player);
                    }
                }
                else
                {
                    if (tile == null)
                    {
                        game.InvokeChipEventMoveRight(player);
                    }
                    else
                    {
                        game.InvokeChipEventMove(player, labels[answer.Value]);
                    }
                }

            }
        }

        /// <summary>
        /// Sorts chips by whether each player has made a selection: none goes left, any goes right.
        /// </summary>
        public static void MoveChipsLeftOrRight(WordwallGame game, ISelectionResults results)
        {
            foreach (Player player in game.Register.Players)
            {
                ObjectData selection = results.GetSelection(player);

                if (selection == null)
                {
                    game.InvokeChipEventMoveLeft(player);
                }
                else
                {
                    game.InvokeChipEventMoveRight(player);
                }
            }
        }

        public static void MoveChipsLeftOrRight(WordwallGame game, CheckResults results, ObjectTracker tracker)
        {
            foreach (Player player in game.Register.Players)
            {
                MoveChipLeftOrRight(game, player, results, tracker);
            }
        }

        /// <summary>
        /// With no tracked object a player goes right only if their check count equals the total
        /// number of checks in the view model. With a tracked object it depends on whether the
        /// player checked that object.
        /// </summary>
        public static void MoveChipLeftOrRight(WordwallGame game, Player player, CheckResults results, ObjectTracker tracker)
        {
            if (tracker.Object == null)
            {
                int checkCount = game.ViewModel.Checks.Count;

                if (results.GetCheckCount(player) == checkCount)
                {
                    game.InvokeChipEventMoveRight(player);
                }
                else
                {
                    game.InvokeChipEventMoveLeft(player);
                }
            }
            else
            {
                if (results.GetChecked(player, tracker.Object))
                {
                    game.InvokeChipEventMoveRight(player);
                }
                else
                {
                    game.InvokeChipEventMoveLeft(player);
                }
            }
        }

        /// <summary>
        /// Selection index 0 becomes null and every other value drops by one, for example [0, 3, 1]
        /// becomes [null, 2, 0].
        /// </summary>
        public static int? [] ShiftChoicesForUnsorted(int[] choices)
        {
            int? [] modifiedChoices = new int? [choices.Length];

            for (int i = 0; i < choices.Length; i++)
            {
                int choice = choices[i];
                modifiedChoices[i] = choice == 0 ? null : (int?)(choice - 1);
            }

            return modifiedChoices;
        }

        /// <summary>
        /// Only -1 becomes null; other values pass through, for example [-1, 2] becomes [null, 2].
        /// </summary>
        public static int? [] MinusOneChoicesToNulls(int[] choices)
        {
            int? [] modifiedChoices = new int?[choices.Length];

            for (int i = 0; i < choices.Length; i++)
            {
                int choice = choices[i];
                modifiedChoices[i] = choice == -1 ? null : (int?)choice;
            }

            return modifiedChoices;
        }

        /// <summary>
        /// Walks both sequences in step and returns true at the first position where they differ,
        /// for example [1, null] against [1, 2] is true. Items in newAnswers past the length of
        /// oldAnswers are never compared.
        /// </summary>
        public static bool HaveChoicesChanged(IEnumerable<int?> oldAnswers, IEnumerable<int?> newAnswers)
        {
            IEnumerator<int?> enumerator = newAnswers.GetEnumerator();

            foreach (int? oldAnswer in oldAnswers)
            {
                enumerator.MoveNext();
                int? newAnswer = enumerator.Current;

                if (newAnswer != oldAnswer)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Players whose selections contain the tile are moved onto it first and collected, so the
        /// following left/right pass skips them and each player gets a single move.
        /// </summary>
        public static void MoveChipsToResult(WordwallGame game, IWordgameResults results, ObjectData tile)
        {
            List<Player> selectedPlayers = new List<Player>();

            foreach (Player player in game.Register.Players)
            {
                List<ObjectData> selections = results.GetSelections(player);
                if (selections != null && selections.Contains(tile))
                {
                    game.InvokeChipEventMove(player, tile);
                    selectedPlayers.Add(player);
                }
            }

            MoveChipsLeftOrRight(game, results, selectedPlayers);
        }

        /// <summary>
        /// Players with a null selection list go left and all others go right. playersToExclude are
        /// skipped.
        /// </summary>
        public static void MoveChipsLeftOrRight(WordwallGame game, IWordgameResults results, List<Player> playersToExclude = null)
        {
            // With no exclusion list every player is handled.
            foreach (Player player in game.Register.Players)
            {
                if (playersToExclude == null || !playersToExclude.Contains(player))
                {
                    List<ObjectData> selections = results.GetSelections(player);
                    if (selections == null)
                    {
                        game.InvokeChipEventMoveLeft(player);
                    }
                    else
                    {
                        game.InvokeChipEventMoveRight(player);
                    }
                }
            }
        }

        public static void ShowLeaderboard(WordwallGame game)
        {
            game.InvokeObjectEventSound(SoundEnum.GameLeaderboard, null);

            // Sort the leaderboard - this produces a deterministic list
            LeaderboardResults leaderboardResults = game.GetLeaderboardResults();
            // Orders by PrimaryRank descending, then SecondaryRank descending, then TertiaryRank
            // descending; a larger rank sorts earlier and full ties compare as 0.
            leaderboardResults.PlayerResults.Sort((r1, r2) => r1.PrimaryRank >= r2.PrimaryRank ? (r1.PrimaryRank <= r2.PrimaryRank ? (r1.SecondaryRank >= r2.SecondaryRank ? (r1.SecondaryRank <= r2.SecondaryRank ? (r1.TertiaryRank >= r2.TertiaryRank ? (r1.TertiaryRank <= r2.TertiaryRank ? 0 : -1) : 1) : -1) : 1) : -1) : 1);

            // Show the leaderboard
            game.InvokeGameEventLeaderboard(leaderboardResults);

            // Play the leaderboard animation
            GameStatusEnum animation = GameStatusEnum.Leaderboard1;
            // The animation advances for every player in sorted order, including players that are
            // not webgame players, so the player at position i gets the value i steps after
            // Leaderboard1.
            foreach (LeaderboardResult lead in leaderboardResults.PlayerResults)
            {
                if (lead.Player is WebgamePlayer)
                {
                    game.InvokeWebgameCommandGameStatus(animation, lead.Player as WebgamePlayer);
                }
                animation++; // Give each player a subsequent winner style animation
            }
        }

        /// <summary>
        /// Extension method that posts a low-priority progress message naming the player.
        /// </summary>
        public static void DisplayPlayerSubmitted(this WordwallGame game, Player player)
        {
            game.InvokeGameEventDisplayProgress(String.Format("{0} has submitted", PlayerHelper.GetFullName(player)), DisplayProgressEnum.LowPriority);
        }
    }
}
