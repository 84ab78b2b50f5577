/*
 * Sorting game interface that sends maxgroup 0 and dropunsorted 1 as options and passes each batch
 * of submissions to the base class's multi-choice handler.
 */
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class SortingWebgameInterface : WebgameInterface
    {
        public SortingWebgameInterface()
            : base(WebgameIds.Sorting)
        {
            this.AddOption("maxgroup", 0);
            this.AddOption("dropunsorted", 1);
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            ProcessChoicesSubmissions(submissions);
        }
    }
}
