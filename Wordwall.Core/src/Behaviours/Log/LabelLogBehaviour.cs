using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs which label each pupil puts on each answer place of the diagram, marked against the right label.
    /// </summary>
    class LabelLogBehaviour : MatchedLogBehaviour
    {
        public LabelLogBehaviour(MatchedResults results)
            : base(results)
        {
        }

        /// <summary>
        /// The choices are the tiles themselves, by their position in the view model.
        /// </summary>
        protected override string[] GetChoiceNames()
        {
            return Game.ViewModel.Tiles.Select(t => t.PrimaryText ?? string.Empty).ToArray();
        }
    }
}
