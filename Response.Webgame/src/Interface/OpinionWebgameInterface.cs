/*
 * Opinion game interface that sends the dropunsorted option as 0 and hands each batch of
 * submissions to the base class's shared multi-choice handler.
 */
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class OpinionWebgameInterface : WebgameInterface
    {
        public OpinionWebgameInterface()
            : base(WebgameIds.Opinion)
        {
            this.AddOption("dropunsorted", 0);
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            ProcessChoicesSubmissions(submissions);
        }
    }
}
