/*
 * Combines several RestartToolBehaviour instances into one restart menu tool. Setting Game hands
 * the same game to each child, and Run then calls each child's Run in array order. The menu is
 * enabled when no tool is running, the game is in Play or PostGameOver, and at least one child
 * allows a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// This tool's sole purpose is to encompass multiple different restart functions and behaviours
    /// into 1 restart tool, which runs each of them in turn
    /// </summary>
    class MultiRestartToolBehaviour : IRestartToolBehaviour
    {
        #region fields

        private RestartToolBehaviour[] behaviours;
        private WordwallGame game;

        #endregion

        #region constructors

        public MultiRestartToolBehaviour(params RestartToolBehaviour[] behaviours)
        {
            // A null array or fewer than two children is rejected here; the list constructor below
            // makes no such count check.
            if (behaviours == null || behaviours.Length < 2)
            {
                throw new ArgumentException("MultiRestartToolBehaviour must have at least 2 RestartToolBehaviours");
            }
            this.behaviours = behaviours;
        }

        public MultiRestartToolBehaviour(List<IRestartToolBehaviour> behaviours)
        {
            var restarters = new List<RestartToolBehaviour>();
            foreach (var behaviour in behaviours)
            {
                // Each item is cast, so an implementation not derived from RestartToolBehaviour
                // throws InvalidCastException.
                restarters.Add((RestartToolBehaviour)behaviour);
            }
            this.behaviours = restarters.ToArray();
        }

        #endregion

        #region IToolBehaviour Members

        public void Run()
        {
            // Children run one after another with nothing shared between them, so each plays its
            // own sound; the poll and timer restarts both play GameRestart.
            foreach (var behaviour in behaviours)
            {
                behaviour.Run();
            }
        }

        private bool IsRestartAllowed() {
            // One child allowing a restart is enough; an empty array gives false.
            return behaviours.Any(b => b.IsRestartAllowed());
        }

        public WordwallGame Game
        {
            protected get
            {
                return game;
            }
            set
            {
                // Children read their own Game, so this setter has to be called before Run or any
                // menu check reaches them.
                game = value;
                foreach (var behaviour in behaviours)
                {
                    behaviour.Game = value;
                }
            }
        }

        public IEnumerable<GameOption> GetOptions() { return null; }
        
        public MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(this, Resources.GameMenuRestart, () => true, IsMenuEnabled, 8);
            }
        }

        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning && (Game.Progress == ProgressEnum.Play || Game.Progress == ProgressEnum.PostGameOver) && IsRestartAllowed();
        }

        public ThemeCapabilities GetThemeRequirements()
        {
            return null;
        }

        public SoundEnum? SoundId
        {
            get
            {
                return SoundEnum.GameRestart;
            }
        }

        #endregion
    }
}
