/*
 * Ends a whack game in two stages like the other game-over behaviours, but it also stops the game
 * timer and takes the final score from the WhackGameTracker passed in. OnGameOver sets the
 * game-over state, reports the status in webgame mode and sends the theme its game-over command.
 * The success or failure sound plays after that. On theme completion, a restart-or-exit menu shows
 * the count of correct answers and, when the timer has ticks, the elapsed time.
 */
using System;
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.DateAndTime;
using MILATOR.Wordwall.Core.Registers;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    internal class WhackGameOverBehaviour : SilentBehaviour, IGameOverBehaviour
    {
        private readonly WhackGameTracker gameTracker;

        public WhackGameOverBehaviour(WhackGameTracker gameTracker)
        {
            this.gameTracker = gameTracker;
        }

        public void OnGameSuccess()
        {
            // Here the sound follows the game-over steps instead of coming first.
            OnGameOver(GameStatusEnum.Success);
            Game.InvokeObjectEventSound(SoundEnum.GameSuccessful);
        }

        public void OnGameFail()
        {
            OnGameOver(GameStatusEnum.Failure);
            Game.InvokeObjectEventSound(SoundEnum.GameUnsuccessful);
        }

        public void OnGameTimeout()
        {
            OnGameOver(GameStatusEnum.TimeOut);
        }

        public void OnThemeEventGameOverComplete()
        {
            Game.IsToolRunning = false;
            Game.Progress = ProgressEnum.PostGameOver;

            var answerStats = gameTracker.GetAnswerStats();
            // A permanent game-over text replaces the temporary one set in OnGameOver.
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityPermanent);
            // A zero tick count leaves the time out. Otherwise the ticks are formatted as readable
            // time next to the correct answers.
            var scoreText = Game.TimerTicks == 0
                                ? string.Format(Resources.GameMenuSoloScore, answerStats.CorrectAnswers)
                                : string.Format(Resources.GameMenuScoreWithClock, answerStats.CorrectAnswers,
                                                Game.TimerTicks.ToReadableTime());
            List<IMenuCommand> commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestart, OnRestart, true));
            commands.Add(new MenuCommand(Resources.GameMenuExit, OnExit, true));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, scoreText, commands);
        }


        private void OnRestart()
        {
            Game.Restart();
        }

        private void OnExit()
        {
            Game.InvokeGameEventConfirmExit();
        }

        private void OnGameOver(GameStatusEnum gameStatus)
        {
            Game.IsToolRunning = true;
            // The timer is stopped here, before the theme command and before TimerTicks is read on
            // completion.
            Game.StopTimer();
            Game.ZoomOut();
            Game.Progress = ProgressEnum.GameOver;
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            if (Game.PlayerMode == PlayerModeEnum.Webgame)
            {
                Game.InvokeWebgameCommandGameStatus(gameStatus);
            }

            Game.InvokeThemeCommandGameOver(gameStatus);
        }
    }
}
