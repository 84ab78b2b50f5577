using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Matching game type.
    /// </summary>
    public class MatchWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a match game interface.
        /// </summary>
        public MatchWebgameInterface() : base(WebgameIds.Match)
        {
            // Sends the drop-unsorted option as 1; choice submissions are handled by the shared
            // base routine.
            AddOption("dropunsorted", 1);
        }

        /// <summary>
        /// Handle submission events and convert to specific interface commands (OnWebgameDeviceCommand -> OnWebgameDeviceEvent -> InvokeWebgameInterface).
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            ProcessChoicesSubmissions(submissions);
        }
    }
}
