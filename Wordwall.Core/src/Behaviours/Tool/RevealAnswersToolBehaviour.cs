/*
 * The base for reveal-answers tools. It supplies an always-visible Reveal Answers menu command
 * whose enabled state comes from IsMenuEnabled, and leaves the tool-specific part of that check to
 * subclasses.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    abstract class RevealAnswersToolBehaviour : ToolBehaviour, IRevealAnswersToolBehaviour
    {
        public override MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(this, Resources.GameMenuRevealAnswers, AlwaysVisible, IsMenuEnabled,1);
            }
        }
        private bool IsMenuEnabled()
        {
            // Relies on ProgressEnum ordering, treating play and every later stage as enough
            // progress.
            return !Game.IsToolRunning && Game.Progress >= ProgressEnum.Play && IsRevealAnswersAllowed();
        }

        /// <summary>
        /// Evaluated only when no tool is running and play has been reached, since &amp;&amp; stops
        /// at the first false.
        /// </summary>
        protected abstract bool IsRevealAnswersAllowed();
    }
}
