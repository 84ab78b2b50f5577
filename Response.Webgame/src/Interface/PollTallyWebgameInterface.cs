using System;
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Tally game type.
    /// </summary>
    public class PollTallyWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Constructs a tally poll game intercface.
        /// </summary>
        public PollTallyWebgameInterface() : base(WebgameIds.PollTally)
        {
        }

        /// <summary>
        /// Only the first field is read, as an integer choice. Unlike the other interfaces, this
        /// loop has no per-submission try, so an exception thrown by a handler stops the rest of
        /// the batch.
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            int choice;
            foreach (Submission submission in submissions)
            {
                if (submission.Fields != null && submission.Fields.Length > 0 && Int32.TryParse(submission.Fields[0], out choice))
                {
                    InvokeWebgameCommandSubmitChoice(choice, null, submission.PlayerId);
                }
            }
        }
    }
}
