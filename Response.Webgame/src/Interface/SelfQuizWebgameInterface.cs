using System;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Self game type.
    /// </summary>
    public class SelfQuizWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a self quiz game interface.
        /// </summary>
        public SelfQuizWebgameInterface() : base(WebgameIds.SelfQuiz)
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
                    if (s.Fields != null && s.Fields.Length != 0 && Int32.TryParse(s.Fields[0], out index))
                    {
                        // The submission's Page is passed with the choice, so answers are tied to
                        // their question page.
                        InvokeWebgameCommandSubmitChoice(index, s.Page, s.PlayerId);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
