/*
 * After the theme finishes its game-over sequence, builds a central menu with resume, leaderboard,
 * restart and exit once a ThreadManager fires. The base class has already set the tool-running
 * flag and GameOver progress. Resume and leaderboard clear that flag, unobscure everything and
 * move progress to PostGameOver. Restart logs the restart and then restarts the game.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// Shows a menu with the choices "Resume", "Leaderboard", "Restart Game" or "Exit Game" after
    /// a given time has elapsed.
    /// </summary> 
    internal class AnswerGameOverBehaviour : BasicGameOverBehaviour
    {
        public override void OnThemeEventGameOverComplete()
        {
            // The menu is built inside the Execute handler, so it appears only when this
            // ThreadManager fires rather than during this call.
            var timer = new ThreadManager(2000, 1, Toolbox.Threading.ThreadProtectionEnum.Page);
            timer.Execute += (s, e) =>
                {
                    var commands = new List<IMenuCommand>
                        {
                            new MenuCommand(Resources.GameMenuResume, OnResume),
                            new MenuCommand(Resources.GameMenuLeaderboard, OnLeaderboard),
                            new MenuCommand(Resources.GameMenuRestart, OnRestart),
                            new MenuCommand(Resources.GameMenuExit, OnExit)
                        };
                    Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameOver, commands);
                };
            timer.Start();
        }

        private void OnResume()
        {
            Game.IsToolRunning = false;
            Game.UnobscureAll();
            // Unlike the base completion step, which sets Play, this path leaves progress at
            // PostGameOver.
            Game.Progress = ProgressEnum.PostGameOver;
        }

        private void OnLeaderboard()
        {
            ResponseHelper.ShowLeaderboard(Game);
            Game.IsToolRunning = false;
            Game.UnobscureAll();
            Game.Progress = ProgressEnum.PostGameOver;
        }

        private void OnRestart()
        {
            Game.IsToolRunning = false;
            // The restart is logged before Game.Restart runs.
            Game.LogRestart();
            Game.Restart();
        }

        private void OnExit()
        {
            Game.InvokeGameEventConfirmExit();
        }
    }
}
