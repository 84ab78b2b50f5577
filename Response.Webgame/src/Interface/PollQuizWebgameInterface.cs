/*
 * Poll-quiz interface: the first field of each submission is read as an integer choice and
 * forwarded with the page the submission itself reports, so each answer stays tied to its page.
 */
using System;

using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class PollQuizWebgameInterface : WebgameInterface
    {
        public PollQuizWebgameInterface()
            : base(WebgameIds.PollQuiz)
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
                        // Extra fields are ignored; a non-numeric first field drops the
                        // submission.
                        if (Int32.TryParse(submission.Fields[0], out choice))
                        {
                            this.InvokeWebgameCommandSubmitChoice(choice, submission.Page, submission.PlayerId);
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
