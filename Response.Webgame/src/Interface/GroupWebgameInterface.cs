using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Group game type.
    /// </summary>
    public class GroupWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a group game interface.
        /// </summary>
        /// <param name="maxGroup">Maximum number of people per group.</param>
        public GroupWebgameInterface(int maxGroup) : base(WebgameIds.Group)
        {
            // Sets the largest group size allowed by the host game.
            AddOption("maxgroup", maxGroup);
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
