/*
 * Abstract base for tools. It defines the menu command and Run contract, holds the Game reference
 * that tools act on, returns null options and null theme requirements by default, and offers two
 * visibility checks based on whether the game is exiting.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.View;
using System;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    abstract class ToolBehaviour : IToolBehaviour
    {
        public abstract MenuCommand MenuCommand { get; }
        public abstract void Run();

        /// <summary>
        /// The setter is public but the getter is protected. Game must be set before Run or either
        /// visibility check runs, since both dereference it.
        /// </summary>
        public WordwallGame Game { protected get; set; }

        /// <summary>
        /// Returns null rather than an empty list when a tool has no options. Subclasses may
        /// override this; theme requirements cannot be overridden.
        /// </summary>
        public virtual IEnumerable<GameOption> GetOptions()
        {
            return null;
        }

        public ThemeCapabilities GetThemeRequirements()
        {
            return null;
        }


        /// <summary>
        /// AlwaysVisible and VisibleOnExit are exact opposites. The first is true in every progress
        /// state except Exiting, and the second only in Exiting.
        /// </summary>
        protected bool AlwaysVisible()
        {
            return Game.Progress != ProgressEnum.Exiting;
        }

        protected bool VisibleOnExit()
        {
            return Game.Progress == ProgressEnum.Exiting;
        }
    }
}
