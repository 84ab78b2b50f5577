using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// One buzzer question per page: each new page clears the buzzes, so the first correct buzz
    /// on it wins again.
    /// </summary>
    internal class BuzzerQuizPageBehaviour : PollQuizPageBehaviour
    {
        private readonly BuzzTracker buzzTracker;

        public BuzzerQuizPageBehaviour(QuizResults results, BuzzTracker buzzTracker, PagedPollStatusTracker status)
            : base(results, status)
        {
            this.buzzTracker = buzzTracker;
        }

        protected override void OnPageChanged()
        {
            buzzTracker.Reset();
            base.OnPageChanged();
        }
    }
}
