/*
 * Simple poll interface: the first field of each submission is read as an integer choice. Extra
 * fields are ignored, and a non-numeric first field drops the submission.
 */
using System;

using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class PollSimpleWebgameInterface : WebgameInterface
    {
        public PollSimpleWebgameInterface()
            : base(WebgameIds.PollSimple)
        {
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            foreach (var submission in submissions)
            {
                try
                {
                    if (submission.Fields != null && submission.Fields.Length > 0)
                    {
                        int choice;
                        if (Int32.TryParse(submission.Fields[0], out choice))
                        {
                            // The choice is sent with a null page, unlike the quiz variant, which
                            // forwards submission.Page.
                            this.InvokeWebgameCommandSubmitChoice(choice, null, submission.PlayerId);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
