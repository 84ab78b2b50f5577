using System;
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface.Sketch;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Sketch game type.
    /// </summary>
    public class SketchPadWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a sketch game interface.
        /// </summary>
        public SketchPadWebgameInterface() : base(WebgameIds.SketchPad)
        {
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
                    if (s.Fields != null && s.Fields.Length == 1)
                    {
                        List<Line> lines;
                        SketchEnum mode;
                        if (SketchHelper.ParseSketchData(s.Fields[0], out lines, out mode))
                        {
                            // A sketch pad has no pages, so null is passed as the page.
                            InvokeWebgameCommandSubmitSketch(mode, lines, null, s.PlayerId);
                        }
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
