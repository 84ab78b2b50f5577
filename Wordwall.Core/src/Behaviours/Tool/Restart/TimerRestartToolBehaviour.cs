/*
 * Restarts the game's on/off timer, and defers the restart while another tool is running. The
 * restart is offered only when the timer counts up or down. The menu is enabled only in Play with
 * no tool running.
 */
using System;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// This tool's purpose is to restart a timer, if the operator needs to reset an on/off timer
    /// back to its starting value after it has been started
    /// </summary>
    class TimerRestartToolBehaviour : RestartToolBehaviour
    {
        #region IRestartToolBehaviour Members

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart, null);
            if (Game.IsToolRunning)
            {
                // The callback restarts the timer on the next ToolRunningChanged and then
                // unsubscribes, so it fires once for each subscription; every Run made while a
                // tool runs adds another one.
                Game.ToolRunningChanged += TimerRestartCallback;
            }
            else
            {
                Game.RestartTimer();
            }
        }

        public override bool IsRestartAllowed()
        {
            return Game.IsTimerCountUp || Game.IsTimerCountDown;
        }

        private void TimerRestartCallback(Object sender, EventArgs e)
        {
            Game.RestartTimer();
            Game.ToolRunningChanged -= TimerRestartCallback;
        }

        public override MenuCommand MenuCommand 
        { 
            get 
            { 
                // Visibility uses IsRestartAllowed. Enablement also requires Play, unlike the
                // combined tool, which also accepts PostGameOver.
                return new MenuCommand(this, Resources.MenuRestartTimer, IsRestartAllowed, IsMenuEnabled, 8); 
            } 
        }

        private bool IsMenuEnabled() {
            return !Game.IsToolRunning && Game.Progress == ProgressEnum.Play && IsRestartAllowed();
        }

        #endregion
    }
}
