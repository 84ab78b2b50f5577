/*
 * Forwards a check game's answers to the game. Each submission may hold many fields, and every
 * field that parses as an integer becomes a separate choice whose page argument is that field's
 * index.
 */
using System;

using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class CheckWebgameInterface : WebgameInterface
    {
        public CheckWebgameInterface()
            : base(WebgameIds.Check)
        {
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            foreach (var submission in submissions)
            {
                try
                {
                    if (submission.Fields != null)
                    {
                        for (int n = 0; n < submission.Fields.Length; n++)
                        {
                            int choice;
                            // Non-numeric fields are skipped but keep their index. For example,
                            // fields ["2","x","1"] send choice 2 on page 0 and choice 1 on page 2.
                            if (Int32.TryParse(submission.Fields[n], out choice))
                            {
                                this.InvokeWebgameCommandSubmitChoice(choice, n, submission.PlayerId);
                            }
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
