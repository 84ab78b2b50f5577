using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;

namespace MILATOR.Wordwall.Core.Behaviours.Log
{
    /// <summary>
    /// Logs which position each pupil matches each item to, marked against its correct position.
    /// </summary>
    class MatchLogBehaviour : MatchedLogBehaviour
    {
        public MatchLogBehaviour(MatchedResults results)
            : base(results)
        {
        }
    }
}
