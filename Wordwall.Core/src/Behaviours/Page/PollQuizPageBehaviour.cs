using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// One quiz question per page, each page with its own poll. Turning the page points the
    /// results and the poll status at the new question, shows its poll state and puts each
    /// pupil's chip right if they have answered it, left if not.
    /// </summary>
    internal class PollQuizPageBehaviour : ItemPerPageBehaviour
    {
        protected readonly QuizResults results;
        protected readonly PagedPollStatusTracker status;

        public PollQuizPageBehaviour(QuizResults results, PagedPollStatusTracker status)
        {
            this.results = results;
            this.status = status;
        }

        public override void OnGameCommandPreviousPage()
        {
            int oldPage = PageIndex;
            base.OnGameCommandPreviousPage();
            if (PageIndex != oldPage)
            {
                OnPageChanged();
            }
        }

        public override void OnGameCommandNextPage()
        {
            int oldPage = PageIndex;
            base.OnGameCommandNextPage();
            if (PageIndex != oldPage)
            {
                OnPageChanged();
            }
        }

        public override void OnPageJump(int pageIndex)
        {
            int oldPage = PageIndex;
            base.OnPageJump(pageIndex);
            if (PageIndex != oldPage)
            {
                OnPageChanged();
            }
        }

        /// <summary>
        /// The question shown on the current page.
        /// </summary>
        protected virtual int QuestionIndex
        {
            get { return PageIndex; }
        }

        protected virtual void OnPageChanged()
        {
            results.PageIndex = QuestionIndex;
            status.PageIndex = QuestionIndex;
            Game.InvokeGameEventPollStatusChanged(status.PollStatus);
            ResponseHelper.MoveChipsLeftOrRight(Game, results);
            // Web pupils follow the page, but in a self-paced quiz (the one with an index page) each keeps their own.
            if (!HasIndex)
            {
                Game.InvokeWebgameCommandGamePage(PageIndex);
            }
        }
    }
}
