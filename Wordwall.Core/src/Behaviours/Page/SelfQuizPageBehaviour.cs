using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// A self-paced quiz: page 0 is an index of the questions, showing each pupil's progress,
    /// and each later page is one question with its own poll.
    /// </summary>
    internal class SelfQuizPageBehaviour : PollQuizPageBehaviour
    {
        public SelfQuizPageBehaviour(QuizResults results, PagedPollStatusTracker status)
            : base(results, status)
        {
        }

        public override int PageCount
        {
            get { return Game.ContentData.Items.Count + 1; }
        }

        public override bool HasIndex
        {
            get { return true; }
        }

        protected override int QuestionIndex
        {
            get { return PageIndex - 1; }
        }

        /// <summary>
        /// The index page shows every pupil's own results; a question page its poll.
        /// </summary>
        protected override void OnPageChanged()
        {
            if (PageIndex == 0)
            {
                Game.InvokeGameEventPollStatusChanged(PollEnum.IndividualResults);
                return;
            }
            base.OnPageChanged();
        }
    }
}
