using System;
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Brainstorm game type.
    /// </summary>
    public class TextBrainstormWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a brainstorm interface.
        /// </summary>
        /// <param name="submitLimit">Max number of submits per player.</param>
        /// <param name="maxChars">Max number of characters per submit.</param>
        public TextBrainstormWebgameInterface(int submitLimit, int maxChars) : base(WebgameIds.TextBrainstorm)
        {
            // Option names must match what the host game reads.
            AddOption("maxsubmits", submitLimit);
            AddOption("maxchars", maxChars);
        }

        /// <summary>
        /// Handle submission events and convert to specific interface commands (OnWebgameDeviceCommand -> OnWebgameDeviceEvent -> InvokeWebgameInterface).
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            // Only submissions with exactly one field are accepted, and that field is passed on as
            // the text. Each submission is guarded, so one bad entry does not stop the rest.
            foreach (Submission s in submissions)
            {
                try
                {
                    if (s.Fields != null && s.Fields.Length == 1)
                    {
                        InvokeWebgameCommandSubmitText(s.Fields[0], null, s.PlayerId);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
