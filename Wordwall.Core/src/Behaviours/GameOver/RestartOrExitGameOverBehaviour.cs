/*
 * Replaces the base completion step with a central menu offering only restart or exit. The menu is
 * built in the timer's Execute handler, not during this call. Restart clears the tool-running flag
 * set by the base OnGameOver and restarts without logging; exit asks for exit confirmation.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// Shows a menu with the choices "Restart Game" or "Exit Game" after a given
    /// time has elapsed.
    /// </summary> 
    internal class RestartOrExitGameOverBehaviour : BasicGameOverBehaviour
    {
        public override void OnThemeEventGameOverComplete()
        {
            var timer = new ThreadManager(2000, 1, Toolbox.Threading.ThreadProtectionEnum.Page);
            timer.Execute += (s, e) =>
            {
                var commands = new List<IMenuCommand>
                    {
                        new MenuCommand(Resources.GameMenuRestart, OnRestart),
                        new MenuCommand(Resources.GameMenuExit, OnExit)
                    };
                Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameOver, commands);
            };
            timer.Start();
        }

        private void OnRestart()
        {
            // Clears the flag set by the base OnGameOver before restarting.
            Game.IsToolRunning = false;
            Game.Restart();
        }

        private void OnExit()
        {
            Game.InvokeGameEventConfirmExit();
        }
    }
}
