/*
 * Keeps a separate move count for each page and redisplays the current page's count after every
 * change or page switch.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    class MovesGameProgressBehaviour : SilentBehaviour, IGameProgressBehaviour
    {
        /// <summary>
        /// Score reads and writes this array at Game.PageIndex; the array is null until Initialize
        /// runs, so any score call before that throws.
        /// </summary>
        private int[] pagedMoves;

        public int Score
        {
            get { return pagedMoves[Game.PageIndex]; }
            private set { pagedMoves[Game.PageIndex] = value; }
        }

        public void Initialize()
        {
            pagedMoves = new int[Game.PageCount];
            DisplayMoves();
        }

        public void IncreaseScore()
        {
            Score++;
            DisplayMoves();
        }

        public void DecreaseScore()
        {
            Score--;
            DisplayMoves();
        }

        public void ResetScore()
        {
            Score = 0;
            DisplayMoves();
        }

        /// <summary>
        /// Assigns the argument as the current page's new count.
        /// </summary>
        public void ChangeScore(int delta)
        {
            Score = delta;
            DisplayMoves();
        }

        /// <summary>
        /// No count changes here; the stored count of the page now current is shown.
        /// </summary>
        public void OnPageChange()
        {
            DisplayMoves();
        }

        private void DisplayMoves()
        {
            Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameLogMovesMade, Score), DisplayProgressEnum.HighPriorityPermanent);
        }
    }
}
