using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Bargraph game type.
    /// </summary>
    public class PollBarGraphWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a bargraph game interface.
        /// </summary>
        public PollBarGraphWebgameInterface() : base(WebgameIds.PollBarGraph)
        {
        }

        /// <summary>
        /// Handle submission events and convert to specific interface commands (OnWebgameDeviceCommand -> OnWebgameDeviceEvent -> InvokeWebgameInterface).
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            // Submissions are received but none produce a command.
            foreach (Submission s in submissions)
            {
            }
        }
    }
}
