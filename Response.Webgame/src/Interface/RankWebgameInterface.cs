using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Rank game type.
    /// </summary>
    public class RankWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a rank game interface.
        /// </summary>
        /// <param name="isArbitary">Arbitary sizing of spaces.</param>
        public RankWebgameInterface(bool isArbitary) : base(WebgameIds.Rank)
        {
            AddOption("dropunsorted", 1);
            // Passed as a bool, unlike dropunsorted, which is sent as the integer 1.
            AddOption("arbitary", isArbitary);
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
