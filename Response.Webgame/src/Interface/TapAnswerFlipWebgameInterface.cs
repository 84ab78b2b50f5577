/*
 * Builds the options for a tap-answer-flip game and turns each incoming submission into either a
 * choice or a typed answer, depending on how many fields it carries.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Tap Answer Flip game type.
    /// </summary>
    public class TapAnswerFlipWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a tap answer flip interface.
        /// </summary>
        public TapAnswerFlipWebgameInterface(bool isCaseSensitive, TapKeyboardEnum keyboard, IEnumerable<string> answers) : base(WebgameIds.TapAnswerFlip)
        {
            AddOption("case", isCaseSensitive);
            AddOption("keyboard", keyboard.ToString().ToLower());
            AddOptionArray("answers", answers);
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions) {
            int index, which, actualIndex;
            foreach (Submission s in submissions)
            {
                // An exception from one submission is swallowed so the remaining submissions are
                // still processed.
                try
                {
                    if (s.Fields != null && s.Fields.Length != 0)
                    {
                        if (s.Fields.Length == 1)
                        {
                            // A single numeric field is treated as a choice index; a non-numeric
                            // one is dropped.
                            if (Int32.TryParse(s.Fields[0], out index))
                            {
                                InvokeWebgameCommandSubmitChoice(index, null, s.PlayerId);
                            }
                        }
                        else if ((s.Fields.Length == 3) && Int32.TryParse(s.Fields[0], out which) && Int32.TryParse(s.Fields[2], out actualIndex))
                        {
                            // Three fields are read as answer slot, typed text and a flag where
                            // only 1 counts as true, e.g. {"2","cat","1"} submits "cat" for slot 2
                            // as true; any other field count is ignored.
                            InvokeWebgameCommandSubmitAnswer(which, s.Fields[1], actualIndex == 1, null, s.PlayerId);
                        }
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
