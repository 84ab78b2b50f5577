/*
 * Counts correct and incorrect answers and gates play. An incorrect answer disables gameplay and
 * raises IncorrectAnswer, and only EnableGameplay turns play back on.
 */
using System;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean
{
    internal class WhackGameTracker
    {
        private int incorrectAnswers;
        private int correctAnswers;

        public bool IsCurrentlyDisabled { get; private set; }

        public event EventHandler IncorrectAnswer;

        public void IncorrectAnswerGiven()
        {
            IsCurrentlyDisabled = true;

            // The count rises before the event is raised, so handlers reading GetAnswerStats see
            // the new incorrect total.
            incorrectAnswers++;
            OnIncorrectAnswer(EventArgs.Empty);
        }

        public void CorrectAnswerGiven()
        {
            correctAnswers++;
        }

        private void OnIncorrectAnswer(EventArgs e)
        {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot cause a null invoke.
            EventHandler ev = IncorrectAnswer;

            if (ev != null)
            {
                ev(this, e);
            }
        }

        public void EnableGameplay()
        {
            IsCurrentlyDisabled = false;
        }

        public WhackAnswerStats GetAnswerStats()
        {
            return new WhackAnswerStats(correctAnswers, incorrectAnswers);
        }

        /// <summary>
        /// Only the counts are zeroed; a disabled state left by an earlier incorrect answer stays
        /// until EnableGameplay is called.
        /// </summary>
        public void Restart()
        {
            correctAnswers = 0;
            incorrectAnswers = 0;
        }
    }
}
