/*
 * Success, failure and timeout all go through OnGameOver. It records the status, sets the
 * tool-running flag, zooms out and enters GameOver progress. It also shows a temporary notice,
 * reports the status to the webgame host in webgame mode, and asks the theme to run its game-over
 * sequence. When the theme reports that the sequence is complete, the virtual
 * OnThemeEventGameOverComplete clears the flag and returns progress to Play. The derived classes
 * override that step to show menus instead.
 */
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// The base class for all Game over behaviours.
    /// </summary> 
    internal class BasicGameOverBehaviour: SilentBehaviour, IGameOverBehaviour
    {
        #region Fields

        /// <summary>
        /// Holds the status of the latest game over, so overrides of the completion step can branch
        /// on it, as the reveal-or-restart variant does.
        /// </summary>
        protected GameStatusEnum gameStatus;

        #endregion Fields

        #region User Interaction Behaviours

        public void OnGameSuccess()
        {
            OnGameOver(GameStatusEnum.Success);
            Game.StopTimer();
            Game.InvokeObjectEventSound(SoundEnum.GameSuccessful, null);
        }

        public void OnGameFail()
        {
            OnGameOver(GameStatusEnum.Failure);
            Game.StopTimer();
            Game.InvokeObjectEventSound(SoundEnum.GameUnsuccessful, null);
        }

        public void OnGameTimeout()
        {
            // A timeout neither stops the timer nor plays a result sound, unlike success and
            // failure.
            OnGameOver(GameStatusEnum.TimeOut);
        }

        public virtual void OnThemeEventGameOverComplete()
        {
            Game.IsToolRunning = false;
            Game.Progress = ProgressEnum.Play;
        }

        /// <summary>
        /// Performs any actions that apply whenever the Game is over, regardless of whether it was
        /// succesful or not. 
        /// </summary> 
        private void OnGameOver(GameStatusEnum gameStatus)
        {
            this.gameStatus = gameStatus;
            Game.IsToolRunning = true;
            Game.ZoomOut();
            Game.Progress = ProgressEnum.GameOver;
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            if (Game.PlayerMode == PlayerModeEnum.Webgame)
            {
                Game.InvokeWebgameCommandGameStatus(gameStatus, null);
            }

            Game.InvokeThemeCommandGameOver(gameStatus);
        }

        #endregion User Interaction Behaviours
    }
}
