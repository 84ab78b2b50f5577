/*
 * Handles a player's buzz in a buzzer quiz, where only the first correct answer wins the round. A
 * submission is ignored in these cases: the timer has expired, polling is not in progress, the
 * player is unknown, the choice is outside the tile list, or the player already holds a selection.
 * The first correct buzz rewards the player, zooms to the tile, announces the winner, stores the
 * selection and moves the shared poll status to SumResults. Every other buzz gets a penalty and a
 * late or wrong status, and the player's chip is moved off shortly after.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.GameOptions;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    internal class BuzzerQuizPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly QuizResults results;
        /// <summary>
        /// Counts correct buzzes and remembers which tiles were buzzed, so the first-winner rule
        /// and the one-time tile buzz event hold across calls.
        /// </summary>
        private readonly BuzzTracker buzzTracker;
        private readonly PagedPollStatusTracker status;
        private readonly IMultichoiceSubmitInterface log; 

        public BuzzerQuizPlayerSubmitBehaviour(QuizResults results, BuzzTracker buzzTracker, PagedPollStatusTracker status, IMultichoiceSubmitInterface log)
        {
            this.results = results;
            this.buzzTracker = buzzTracker;
            this.status = status;
            this.log = log;
        }

        public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
            if (Game.IsTimerExpired || !status.IsPollingInProgress)
            {
                return;
            }

            var player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
            {
                return;
            }

            var selectedTileData = (TileData)results.GetSelection(player);
            // Only the winning branch below calls SetSelection, so within this handler a wrong or
            // late buzzer can buzz again while the winner cannot.
            if (choice >= 0 && choice < Game.ViewModel.Tiles.Count && selectedTileData == null)
            {
                var viewModel = Game.ViewModel;

                var tileData = viewModel.Tiles[choice];
                var tileDataWithAnswer = (QuizTileData)tileData;

                // The bottom text is read as a number and raised by one, so it counts every buzz
                // on the tile, right or wrong.
                tileData.AsTile.PrimaryBottomText = (int.Parse(tileData.AsTile.PrimaryBottomText) + 1).ToString();

                log.SubmitMultichoice(player, choice, Game.PageIndex);

                Game.InvokeChipEventMove(player, tileData);
                // A null IsCorrect counts as incorrect.
                bool isCorrect = tileDataWithAnswer.IsCorrect.GetValueOrDefault() && tileDataWithAnswer.IsCorrect.HasValue;
                // While CorrectBuzzes is zero this is the first correct buzz; a correct buzz after
                // that falls to the else branch and is reported as BuzzLate.
                if (buzzTracker.CorrectBuzzes == 0 && isCorrect)
                {
                    Game.InvokeChipEventAnimate(player, ChipAnimateEnum.BigReward);
                    buzzTracker.TrackBuzz(tileData, true);

                    Game.ZoomToObject(tileData, null);
                    Game.InvokeWebgameCommandGameStatus(GameStatusEnum.BuzzFirst, player);
                    Game.InvokeGameEventDisplayProgress(string.Format(Resources.WebgameInstructionWhoBuzzFirst, PlayerHelper.GetFullName(player)), DisplayProgressEnum.HighPriorityTemporary);
                    results.SetSelection(player, tileData);
                    status.PollStatus = PollEnum.SumResults;
                    tileData.PrimaryGlyph = GlyphEnum.Correct;
                }
                else
                {
                    // The tile buzz event is raised only on a tile's first buzz.
                    if (!buzzTracker.HasBuzzed(tileData))
                    {
                        Game.InvokeObjectEventTileBuzz(tileData);
                        buzzTracker.TrackBuzz(tileData, false);
                    }
                    Game.InvokeChipEventAnimate(player, ChipAnimateEnum.Penalty);
                    Game.InvokeWebgameCommandGameStatus(isCorrect ? GameStatusEnum.BuzzLate : GameStatusEnum.BuzzWrong, player);

                    var threadManager = new ThreadManager(1000, 2, Toolbox.Threading.ThreadProtectionEnum.Page);
                    // Only the tick with Index 0 moves the chip off; later ticks do nothing.
                    threadManager.Execute += (s, e) => { if (e.Index == 0) { Game.InvokeChipEventMoveOff(player); } };
                    threadManager.Start();
                }
                Game.InvokeObjectEventUpdate(tileData);
            }
        }
    }
}
