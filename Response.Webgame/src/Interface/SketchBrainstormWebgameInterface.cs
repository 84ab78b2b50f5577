/*
 * Sketch brainstorm interface: each submission must carry exactly one field, which
 * SketchHelper.ParseSketchData turns into a sketch mode and a list of lines. Parsed sketches go to
 * the game with no page, and any other submission is dropped.
 */
using System;
using System.Collections.Generic;

using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Interface.Sketch;

namespace MILATOR.Response.Webgame.Interface
{
    public class SketchBrainstormWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// submitLimit is passed to the device unchanged as the maxsubmits option.
        /// </summary>
        public SketchBrainstormWebgameInterface(int submitLimit)
            : base(WebgameIds.SketchBrainstorm)
        {
            this.AddOption("maxsubmits", submitLimit);
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            foreach (var submission in submissions)
            {
                try
                {
                    if (submission.Fields != null)
                    {
                        if (submission.Fields.Length == 1)
                        {
                            List<Line> lines;
                            SketchEnum mode;

                            // A false return or a throw from the parser drops just this
                            // submission.
                            if (SketchHelper.ParseSketchData(submission.Fields[0], out lines, out mode))
                            {
                                this.InvokeWebgameCommandSubmitSketch(mode, lines, null, submission.PlayerId);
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
