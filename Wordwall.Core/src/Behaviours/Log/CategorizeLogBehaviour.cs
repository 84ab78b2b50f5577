using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs which category each pupil (or the teacher, dragging at the board) puts each item
    /// in. The results may be null when only the board plays, and then there is no leaderboard.
    /// </summary>
    class CategorizeLogBehaviour : MatchedLogBehaviour
    {
        public CategorizeLogBehaviour(MatchedResults results)
            : base(results)
        {
        }

        /// <summary>
        /// The choices are the categories: the secondary items of the content.
        /// </summary>
        protected override string[] GetChoiceNames()
        {
            return ((TwinData)Game.ContentData).SecondaryItems.Select(i => i.Text ?? string.Empty).ToArray();
        }
    }
}
