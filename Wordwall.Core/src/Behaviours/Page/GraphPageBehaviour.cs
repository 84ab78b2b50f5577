/*
 * The page count is fixed when the behaviour is made. After the base class handles a previous,
 * next or jump command, the chips are moved to the results on the new view. This happens only when
 * the behaviour was made with poll results.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;

namespace MILATOR.Wordwall.Core.Behaviours.Page
{
    /// <summary>
    /// A fixed number of pages, each a different view of the same graph. With poll results the
    /// pupils' chips follow onto each view's bars.
    /// </summary>
    internal class GraphPageBehaviour : PageBehaviour
    {
        private readonly int pageCount;
        private readonly PollResults results;
        private readonly ChipPositionTracker chipPositionTracker;

        public GraphPageBehaviour(int pageCount)
        {
            this.pageCount = pageCount;
        }

        /// <summary>
        /// Used for graphs with poll results, so that the chips follow each page change.
        /// </summary>
        public GraphPageBehaviour(int pageCount, PollResults results, ChipPositionTracker chipPositionTracker)
            : this(pageCount)
        {
            this.results = results;
            this.chipPositionTracker = chipPositionTracker;
        }

        public override int PageCount
        {
            get { return pageCount; }
        }

        public override void OnGameCommandPreviousPage()
        {
            // The base class moves to the new page first, so the chips are placed on the view that
            // is now showing.
            base.OnGameCommandPreviousPage();
            MoveChips();
        }

        public override void OnGameCommandNextPage()
        {
            base.OnGameCommandNextPage();
            MoveChips();
        }

        public override void OnPageJump(int pageIndex)
        {
            base.OnPageJump(pageIndex);
            MoveChips();
        }

        private void MoveChips()
        {
            // With the one-argument constructor results stay null, and the pages change without
            // moving any chips.
            if (results != null)
            {
                GraphHelper.MoveChipsToResult(Game, results, chipPositionTracker);
            }
        }
    }
}
