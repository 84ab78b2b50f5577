/*
 * Base for restart tools. It builds the restart menu command, which is visible unless the game is
 * exiting and enabled only under the conditions in IsMenuEnabled. Subclasses decide whether a
 * restart is allowed and what Run does.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;
using System;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    abstract class RestartToolBehaviour : ToolBehaviour, IRestartToolBehaviour
    {
        public abstract bool IsRestartAllowed();

        public override MenuCommand MenuCommand
        {
            get
            {
                // A new MenuCommand is created on every read of this property, with its visibility
                // and enabled checks passed as delegates.
                return new MenuCommand(this, Resources.GameMenuRestart, AlwaysVisible, IsMenuEnabled, 8);
            }
        }

        /// <summary>
        /// Enabled only when no tool is running, progress is Play or PostGameOver, and the subclass
        /// allows restart. The subclass check runs last and is skipped once an earlier condition
        /// fails.
        /// </summary>
        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning &&
                (Game.Progress == ProgressEnum.Play ||
                 Game.Progress == ProgressEnum.PostGameOver) &&
                IsRestartAllowed();
        }
    }
}
