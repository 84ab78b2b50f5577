/*
 * Lets each game-over outcome either show a resume, reveal, restart and exit menu or skip it,
 * chosen by three constructor switches. Completion reads the status stored by the base OnGameOver.
 * If the menu is off for that status, completion only clears the tool-running flag. Otherwise it
 * builds the menu when a ThreadManager fires. Neither path resets progress, so it stays at the
 * GameOver value the base class set.
 */
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// Shows a menu with the choices "Resume", "Reveal", "Restart Game" or "Exit Game" after a given time has elapsed.
    /// </summary> 
    internal class RevealOrRestartGameOverBehaviour : BasicGameOverBehaviour
    {
        /// <summary>
        /// Per-outcome switches fixed at construction; a false value suppresses the menu for that
        /// outcome.
        /// </summary>
        private readonly bool showMenuOnSuccess;
        private readonly bool showMenuOnFailure;
        private readonly bool showMenuOnTimeout;

        public RevealOrRestartGameOverBehaviour(bool showMenuOnSuccess, bool showMenuOnFailure, bool showMenuOnTimeout)
        {
            this.showMenuOnSuccess = showMenuOnSuccess;
            this.showMenuOnFailure = showMenuOnFailure;
            this.showMenuOnTimeout = showMenuOnTimeout;
        }

        public override void OnThemeEventGameOverComplete()
        {
            // Because && binds tighter than ||, each line pairs one status with its own switch.
            // For example, a failure with showMenuOnFailure false clears the flag and returns with
            // no menu. The same failure with the switch true falls through to the timer.
            if (gameStatus == GameStatusEnum.Success && !showMenuOnSuccess ||
                gameStatus == GameStatusEnum.Failure && !showMenuOnFailure ||
                gameStatus == GameStatusEnum.TimeOut && !showMenuOnTimeout)
            {
                Game.IsToolRunning = false;
                return;
            }

            var timer = new ThreadManager(2000, 1, Toolbox.Threading.ThreadProtectionEnum.Page);
            timer.Execute += (s, e) =>
            {
                var commands = new List<IMenuCommand>
                    {
                        new MenuCommand(Resources.GameMenuResume, OnResume),
                        new MenuCommand(Resources.GameMenuRevealAnswers, OnReveal),
                        new MenuCommand(Resources.GameMenuRestart, OnRestart),
                        new MenuCommand(Resources.GameMenuExit, OnExit)
                    };
                Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, Resources.GameMenuGameOver, commands);
            };
            timer.Start();
        }

        /// <summary>
        /// Resume only clears the tool-running flag, and progress stays where the base OnGameOver
        /// left it.
        /// </summary>
        private void OnResume()
        {
            Game.IsToolRunning = false;
        }

        /// <summary>
        /// Clears the flag before asking the game to reveal the answers.
        /// </summary>
        private void OnReveal()
        {
            Game.IsToolRunning = false;
            Game.RevealAnswers();
        }

        private void OnRestart()
        {
            Game.IsToolRunning = false;
            Game.Restart();
        }

        private void OnExit()
        {
            Game.InvokeGameEventConfirmExit();
        }
    }
}
