using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs which group each pupil puts each item in, marked against the item's own group.
    /// </summary>
    class GroupLogBehaviour : MatchedLogBehaviour
    {
        public GroupLogBehaviour(MatchedResults results)
            : base(results)
        {
        }

        /// <summary>
        /// The choices are the groups of the content.
        /// </summary>
        protected override string[] GetChoiceNames()
        {
            return Game.ContentData.Items.Select(i => i.Text ?? string.Empty).ToArray();
        }
    }
}
