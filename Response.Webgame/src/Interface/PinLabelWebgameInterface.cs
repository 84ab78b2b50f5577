/*
 * Two label-pin game interfaces that differ only in the game id they pass to the base class. Each
 * reads a submission as a placed pin (selection, x, y and an answer value) and forwards it to the
 * game through InvokeWebgameCommandSubmitPin. A submission with another field count, or with any
 * field that fails to parse, is dropped while the rest of the batch carries on.
 */
using System;
using System.Globalization;

using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class NoAnswerLabelWebgameInterface : WebgameInterface
    {
        public NoAnswerLabelWebgameInterface()
            : base(WebgameIds.NoAnswerLabel)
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
                        // Exactly four fields: selection, x, y and the answer value. int.Parse uses
                        // the current culture and double.Parse the invariant one, as the page sends
                        // dot decimals. Any field that fails to parse throws into the catch, so the
                        // whole submission is dropped.
                        if (submission.Fields.Length == 4)
                        {
                            int selection = int.Parse(submission.Fields[0]);
                            double x = double.Parse(submission.Fields[1], CultureInfo.InvariantCulture);
                            double y = double.Parse(submission.Fields[2], CultureInfo.InvariantCulture);
                            int feedback = int.Parse(submission.Fields[3]);

                            // The fourth field reaches the game as the answer argument; x and y
                            // pass through unchanged, with no range check here.
                            this.InvokeWebgameCommandSubmitPin(selection, x, y, feedback, submission.PlayerId);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public class AnswerLabelWebgameInterface : WebgameInterface
    {
        public AnswerLabelWebgameInterface()
            : base(WebgameIds.AnswerLabel)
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
                        // Same four-field layout and parsing as the no-answer variant: integer
                        // fields in the current culture, coordinates in the invariant culture, and
                        // any parse failure drops the submission in the catch below.
                        if (submission.Fields.Length == 4)
                        {
                            int selection = int.Parse(submission.Fields[0]);
                            double x = double.Parse(submission.Fields[1], CultureInfo.InvariantCulture);
                            double y = double.Parse(submission.Fields[2], CultureInfo.InvariantCulture);
                            int feedback = int.Parse(submission.Fields[3]);

                            this.InvokeWebgameCommandSubmitPin(selection, x, y, feedback, submission.PlayerId);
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
