/*
 * Success and failure each run the shared steps in OnGameOver, then show a central menu at once
 * with exit as its only choice. They also stop the timer and play a result sound. The menu title
 * reads completed on success and game over on failure. Timeout runs only the shared steps, with no
 * menu, timer stop or sound. When the theme reports its game-over sequence done, the flag is
 * cleared and progress returns to Play.
 */
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// Shows a simple exit menu on success or failure.
    /// </summary> 
    internal class SuccessOrFailureGameOverBehaviour : SilentBehaviour, IGameOverBehaviour
    {
        public void OnGameSuccess()
        {
            OnGameOver(GameStatusEnum.Success);
            var commands = new List<IMenuCommand>
                {
                    new MenuCommand(Resources.GameMenuExit, Game.InvokeGameEventConfirmExit)
                };
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameCompleted, commands);
            Game.StopTimer();
            Game.InvokeObjectEventSound(SoundEnum.GameSuccessful, null);
        }

        public void OnGameFail()
        {
            OnGameOver(GameStatusEnum.Failure);
            var commands = new List<IMenuCommand>
                {
                    new MenuCommand(Resources.GameMenuExit, Game.InvokeGameEventConfirmExit)
                };
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameOver, commands);
            Game.StopTimer();
            Game.InvokeObjectEventSound(SoundEnum.GameUnsuccessful, null);
        }

        public void OnGameTimeout()
        {
            OnGameOver(GameStatusEnum.TimeOut);
        }

        public void OnThemeEventGameOverComplete()
        {
            Game.IsToolRunning = false;
            Game.Progress = ProgressEnum.Play;
        }

        /// <summary>
        /// Runs the same steps as BasicGameOverBehaviour.OnGameOver, except that the status is not
        /// stored, because this class does not derive from it.
        /// </summary>
        private void OnGameOver(GameStatusEnum gameStatus)
        {
            Game.IsToolRunning = true;
            Game.ZoomOut();
            Game.Progress = ProgressEnum.GameOver;
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            // The status goes to the webgame host only in webgame mode, while the theme is told in
            // every mode.
            if (Game.PlayerMode == Registers.PlayerModeEnum.Webgame)
            {
                Game.InvokeWebgameCommandGameStatus(gameStatus, null);
            }

            Game.InvokeThemeCommandGameOver(gameStatus);
        }
    }
}
