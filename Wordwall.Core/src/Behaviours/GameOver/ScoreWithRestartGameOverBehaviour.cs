/*
 * Ends a game in two stages. Success, failure and timeout all reach OnGameOver, which puts the
 * game into the game-over state, reports the status to the webgame host in webgame mode and sends
 * the theme its game-over command. OnThemeEventGameOverComplete then sets tools to not running and
 * shows a restart-or-exit menu with the game's score.
 */
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Registers;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    class ScoreWithRestartGameOverBehaviour : SilentBehaviour, IGameOverBehaviour
    {
        public void OnGameSuccess()
        {
            // Success and failure play their sound before the game-over steps; timeout plays none.
            Game.InvokeObjectEventSound(SoundEnum.GameSuccessful);
            OnGameOver(GameStatusEnum.Success);
        }

        public void OnGameFail()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameUnsuccessful);
            OnGameOver(GameStatusEnum.Failure);
        }

        public void OnGameTimeout()
        {
            OnGameOver(GameStatusEnum.TimeOut);
        }

        public void OnThemeEventGameOverComplete()
        {
            // Undoes the IsToolRunning set in OnGameOver before the menu appears.
            Game.IsToolRunning = false;
            
            Game.Progress = ProgressEnum.PostGameOver;

            List<IMenuCommand> commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestart, OnRestart, true));
            commands.Add(new MenuCommand(Resources.GameMenuExit, OnExit, true));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, string.Format(Resources.GameMenuSoloScore, Game.Score), commands);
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
            Game.ZoomOut();

            Game.Progress = ProgressEnum.GameOver;
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            // The webgame status is sent before the theme command.
            if (Game.PlayerMode == PlayerModeEnum.Webgame)
            {
                Game.InvokeWebgameCommandGameStatus(gameStatus);
            }
            Game.InvokeThemeCommandGameOver(gameStatus);
        }
    }
}
