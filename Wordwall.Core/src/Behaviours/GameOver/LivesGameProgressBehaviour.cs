/*
 * Keeps a separate lives count for each page and shows it to the player whenever it changes.
 * Initialize fills every page with the starting value from the lives option, so it must run before
 * Score or any score method is used. Score always reads and writes the entry for Game.PageIndex,
 * so the same methods act on whichever page is current. Losing the last life on a page raises
 * Game.OnGameFail.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// Keeps track of the remaining lives, allowing them to be incremented and decremented during play
    /// </summary>
    internal class LivesGameProgressBehaviour : SilentBehaviour, IGameProgressBehaviour
    {
        /// <summary>
        /// Supplies the starting lives, limited to the min and max given to the constructor; it is
        /// read by Initialize and ResetScore and exposed through GetOptions.
        /// </summary>
        private readonly SpinGameOption numberOfLivesProperty;

        /// <summary>
        /// One lives count per page, indexed by page index; null until Initialize runs.
        /// </summary>
        private int[] pagedLives;

        public LivesGameProgressBehaviour(int defaultLives, int minLives, int maxLives)
        {
            numberOfLivesProperty = new SpinGameOption(Xml.NumberOfLivesProperty, defaultLives, Resources.OptionLives, minLives, maxLives);
        }

        public int Score
        {
            get { return pagedLives[Game.PageIndex]; }
            private set { pagedLives[Game.PageIndex] = value; }
        }

        #region IGameProgressBehaviour Members

        public void Initialize()
        {
            int defaultLives = numberOfLivesProperty.Value;

            // With 3 pages and a default of 5 this becomes {5, 5, 5}.
            pagedLives = new int[Game.PageCount];
            for (int pageIndex = 0; pageIndex < Game.PageCount; pageIndex++)
            {
                pagedLives[pageIndex] = defaultLives;
            }

            DisplayLives();
        }

        public void IncreaseScore()
        {
            Score++;
            DisplayLives();
        }

        public void DecreaseScore()
        {
            // At zero a further decrease does nothing, so lives never go negative and the failure
            // fires only on the step from 1 to 0.
            if (Score > 0)
            {
                Score--;
                DisplayLives();
                if (Score == 0)
                {
                    // Raised after the display update, so the player sees 0 lives.
                    Game.OnGameFail();
                }
            }
        }

        public void ResetScore()
        {
            Score = numberOfLivesProperty.Value;
            DisplayLives();
        }

        public void ChangeScore(int delta)
        {
            Score = delta;
            DisplayLives();
        }

        /// <summary>
        /// Only a redisplay is needed, because Score now reads the new page's entry.
        /// </summary>
        public void OnPageChange()
        {
            DisplayLives();
        }

        #endregion

        /// <summary>
        /// Display the lives to the user
        /// </summary>
        private void DisplayLives()
        {
            string lives = string.Format(Resources.GameLogLivesRemaining, Score);
            Game.InvokeGameEventDisplayProgress(lives, DisplayProgressEnum.HighPriorityPermanent);
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new[] { numberOfLivesProperty };
        }
    }
}
