using System;
using System.Collections.Generic;
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Interface.Sketch;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Brainstorm game type.
    /// </summary>
    public class SketchCategoryBrainstormWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a brainstorm sketch interface.
        /// </summary>
        /// <param name="submitLimit">Max number of submits per player per page.</param>
        /// <param name="pages">Number of pages to show.</param>
        /// <param name="titles">Title of each page.</param>
        public SketchCategoryBrainstormWebgameInterface(int submitLimit, int pages, IEnumerable<string> titles) : base(WebgameIds.SketchCategoryBrainstorm)
        {
            // The titles are sent as an array option, one entry per page.
            AddOption("maxsubmits", submitLimit);
            AddOption("pages", pages);
            AddOptionArray("titles", titles);
        }

        /// <summary>
        /// Handle submission events and convert to specific interface commands (OnWebgameDeviceCommand -> OnWebgameDeviceEvent -> InvokeWebgameInterface).
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            foreach (Submission s in submissions)
            {
                try
                {
                    if (s.Fields != null)
                    {
                        // Two fields carry sketch data and an explicit page number, and that page
                        // is used instead of the submission's own Page.
                        if (s.Fields.Length == 2)
                        {
                            List<Line> lines;
                            SketchEnum mode;

                            int page;

                            // Both the sketch and the page must parse, or the submission is
                            // dropped.
                            if (SketchHelper.ParseSketchData(s.Fields[0], out lines, out mode) && Int32.TryParse(s.Fields[1], out page))
                            {
                                InvokeWebgameCommandSubmitSketch(mode, lines, page, s.PlayerId);
                            }
                        }

                        // One field means sketch data only, so the page is taken from the
                        // submission itself.
                        if (s.Fields.Length == 1)
                        {
                            List<Line> lines;
                            SketchEnum mode;

                            if (SketchHelper.ParseSketchData(s.Fields[0], out lines, out mode))
                            {
                                InvokeWebgameCommandSubmitSketch(mode, lines, s.Page, s.PlayerId);
                            }
                        }
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
