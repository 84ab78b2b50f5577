using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs which word each pupil puts in each gap, marked against the word that belongs there.
    /// </summary>
    class MissingWordLogBehaviour : MatchedLogBehaviour
    {
        public MissingWordLogBehaviour(MatchedResults results)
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
