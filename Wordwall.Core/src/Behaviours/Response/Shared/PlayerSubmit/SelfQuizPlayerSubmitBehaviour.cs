/*
 * Records a player's answer in a self-paced quiz, where each player works through the questions
 * and may change an answer. As GetTile is used here, its second argument is the page: page 0 holds
 * one index tile per question, and page q+1 holds the answer tiles of question q. A submission
 * stores the selection per question in the shared results, recounts the old and new answer tiles,
 * refreshes that question's index tile and logs the choice. It then moves the player's chip
 * relative to the page the host is showing.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Helpers;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    internal class SelfQuizPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly QuizResults results;
        private readonly PagedPollStatusTracker status;
        private readonly IMultichoiceSubmitInterface log;
        public SelfQuizPlayerSubmitBehaviour(QuizResults results, PagedPollStatusTracker status, IMultichoiceSubmitInterface log)
        {
            this.results = results;
            this.status = status;
            this.log = log;
        }

        public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
            if (Game.IsTimerExpired || !status.IsPollingInProgress) return;
            
            var player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
            {
                return;
            }

            // page must have a value here; page.Value throws InvalidOperationException when it is
            // null.
            var tile = Game.ViewModel.GetTile(choice, page.Value + 1);
            if (tile != null)
            {
                // Read before SetSelection so the tile picked earlier for this question can be
                // recounted once the vote leaves it.
                var previousGroupListSortTileData = (TileData)results.GetSelection(player, page.Value);

                // Set before both recounts so they already see the vote moved from the old tile to
                // the new one.
                results.SetSelection(player, tile, page.Value);
                if (previousGroupListSortTileData != null)
                {
                    ResponseHelper.UpdateTileCount(results, previousGroupListSortTileData);
                }
                ResponseHelper.UpdateTileCount(results, tile);

                UpdateIndexTile(page.Value);

                log.SubmitMultichoice(player, choice, page);

                // On the index page the chip goes to the next question's index tile, or moves
                // right when this was the last question.
                if (Game.PageIndex == 0)
                {
                    var nextTileData = Game.ViewModel.GetTile(page.Value + 1, 0);
                    if (nextTileData == null)
                    {
                        Game.InvokeChipEventMoveRight(player);
                    }
                    else
                    {
                        Game.InvokeChipEventMove(player, nextTileData);
                    }
                    Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                }
                else
                {
                    // Example: with PageIndex 3 the host shows question 2. An answer to question 2
                    // moves the chip right with a reward, one to question 1 moves it left, one to
                    // question 3 or later moves it off, and one to question 0 leaves it in place.
                    var currentSelectedIndex = Game.PageIndex - 1;
                    if (page.Value == currentSelectedIndex)
                    {
                        Game.InvokeChipEventMoveRight(player);
                        Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                    }
                    else if (page.Value == currentSelectedIndex - 1)
                    {
                        Game.InvokeChipEventMoveLeft(player);
                    }
                    else if (page.Value > currentSelectedIndex)
                    {
                        Game.InvokeChipEventMoveOff(player);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one question's index tile: the primary text shows the question's total answers
        /// and the secondary text shows sums by kind of answer.
        /// </summary>
        private void UpdateIndexTile(int question)
        {
            TileData indexTileData = Game.ViewModel.GetTile(question, 0);
            indexTileData.PrimaryBottomText = results.GetTotalSum(question).ToString();

            int correctSum = 0;
            int incorrectSum = 0;
            int neutralSum = 0;

            bool usesCollapsedView = false;

            int i = 0;
            // Walks the answer tiles from index 0 until GetTile returns null; a question with no
            // answer tiles leaves every sum at zero.
            while (true)
            {
                var tile = (QuizTileData)Game.ViewModel.GetTile(i, 1+question);
                if (tile == null)
                    break;

                int count = results.GetSum(tile, question);
                if (tile.IsCorrect == true)
                {
                    correctSum += count;
                }
                else if (tile.IsCorrect == false)
                {
                    incorrectSum += count;
                }
                else
                {
                    // Any answer without a correctness value switches the index tile to the
                    // collapsed view, which shows only the neutral sum.
                    neutralSum += count;
                    usesCollapsedView = true;
                }
                i++;
            }

            if (usesCollapsedView == true)
            {
                indexTileData.SecondaryGlyph = GlyphEnum.Collapsed;
                indexTileData.SecondaryBottomText = neutralSum.ToString();
            }
            else
            {
                indexTileData.SecondaryGlyph = GlyphEnum.CorrectAndIncorrect;
                // Example: 3 correct and 1 incorrect answers give "3|1".
                indexTileData.SecondaryBottomText = correctSum.ToString() + "|" + incorrectSum.ToString();
            }

            // The update event is sent only while the index page is shown.
            if (Game.PageIndex == 0)
            {
                Game.InvokeObjectEventUpdate(indexTileData);
            }
        }
    }
}
