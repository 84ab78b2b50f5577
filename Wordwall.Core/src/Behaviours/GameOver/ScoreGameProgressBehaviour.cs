/*
 * Keeps one score for the whole game, starting at zero, and redisplays it after every change or
 * page switch. Unlike the per-page move counter, switching pages shows the same value.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    class ScoreGameProgressBehaviour : SilentBehaviour, IGameProgressBehaviour
    {
        public int Score { get; private set; }

        public void Initialize()
        {
            DisplayScore();
        }
        
        public void IncreaseScore()
        {
            Score++;
            DisplayScore();
        }

        public void DecreaseScore()
        {
            Score--;
            DisplayScore();
        }

        public void ResetScore()
        {
            Score = 0;
            DisplayScore();
        }

        /// <summary>
        /// Replaces the score with the argument.
        /// </summary>
        public void ChangeScore(int delta)
        {
            Score = delta;
            DisplayScore();
        }

        public void OnPageChange()
        {
            DisplayScore();
        }

        /// <summary>
        /// Every change path ends here, and the method is virtual so a subclass can change how the
        /// score is shown.
        /// </summary>
        protected virtual void DisplayScore()
        {
            Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameMenuSoloScore, Score), DisplayProgressEnum.HighPriorityPermanent);
        }
    }
}
