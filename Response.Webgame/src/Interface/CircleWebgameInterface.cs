using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Circle game type.
    /// </summary>
    public class CircleWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a circle game interface.
        /// </summary>
        public CircleWebgameInterface() : base(WebgameIds.Circle)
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
