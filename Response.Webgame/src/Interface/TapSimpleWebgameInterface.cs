using System;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Tap Single Choice game type.
    /// </summary>
    public class TapSimpleWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a tap single choice interface.
        /// </summary>
        public TapSimpleWebgameInterface() : base(WebgameIds.TapSimple)
        {
        }

        /// <summary>
        /// Handle submission events and convert to specific interface commands (OnWebgameDeviceCommand -> OnWebgameDeviceEvent -> InvokeWebgameInterface).
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            int index;
            foreach (Submission s in submissions)
            {
                try
                {
                    // Only the first field is read, and it must be an integer choice index.
                    if (s.Fields != null && s.Fields.Length != 0 && Int32.TryParse(s.Fields[0], out index))
                    {
                        InvokeWebgameCommandSubmitChoice(index, null, s.PlayerId);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
