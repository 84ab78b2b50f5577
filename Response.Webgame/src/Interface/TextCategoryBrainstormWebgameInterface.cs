/*
 * Text category brainstorm interface: the constructor turns its limits and page titles into device
 * options, and each submission becomes one text answer sent to the game. Two submission shapes are
 * accepted: a page number plus text, or text alone using the submission's own page. Any other
 * field count is ignored.
 */
using System;
using System.Collections.Generic;

using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Response.Webgame.Device.Offline;


namespace MILATOR.Response.Webgame.Interface
{
    public class TextCategoryBrainstormWebgameInterface : WebgameInterface
    {
        public TextCategoryBrainstormWebgameInterface(int maxChars, int submitLimit, int pages, IEnumerable<string> titles)
            : base(WebgameIds.TextCategoryBrainstorm)
        {
            this.AddOption("maxsubmits", submitLimit);
            this.AddOption("maxchars", maxChars);
            this.AddOption("pages", pages);
            // The titles are stringified and packed into a single option value by AddOptionArray.
            this.AddOptionArray("titles", titles);
        }
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            foreach (var submission in submissions)
            {
                try
                {
                    if (submission.Fields != null)
                    {
                        if (submission.Fields.Length == 2)
                        {
                            int page;
                            // If the page field isn't an integer, the two-field submission is
                            // dropped rather than falling back to submission.Page.
                            if (Int32.TryParse(submission.Fields[0], out page))
                            {
                                this.InvokeWebgameCommandSubmitText(submission.Fields[1], page, submission.PlayerId);
                            }
                        }
                        if (submission.Fields.Length == 1)
                        {
                            this.InvokeWebgameCommandSubmitText(submission.Fields[0], submission.Page, submission.PlayerId);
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
