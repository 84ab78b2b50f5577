using System;
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Response.Webgame.Interface
{
    /// <summary>
    /// Specific interface implementation for the Buzzer game type.
    /// </summary>
    public class BuzzerQuizWebgameInterface : WebgameInterface
    {
        /// <summary>
        /// Construct a buzzer quiz game interface.
        /// </summary>
        public BuzzerQuizWebgameInterface(string prompt, IEnumerable<string> answers, int choice) : base(WebgameIds.BuzzerQuiz)
        {
            AddOption("prompt", prompt);
            // Each answer is added under the same "answer" name, unlike the array options used
            // elsewhere.
            AddOptions("answer", answers);
            AddOption("choice", choice);
        }

        /// <summary>
        /// Handle submission events and convert to specific interface commands (OnWebgameDeviceCommand -> OnWebgameDeviceEvent -> InvokeWebgameInterface).
        /// </summary>
        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            int index;
            foreach (Submission s in submissions)
            {
                try
                {
                    if (s.Fields != null && s.Fields.Length != 0 && Int32.TryParse(s.Fields[0], out index))
                    {
                        InvokeWebgameCommandSubmitChoice(index, null, s.PlayerId);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
