/*
 * Interface bound to the no-game id; it adds no options and ignores every submission the device
 * delivers.
 */
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public class NoWebgameInterface : WebgameInterface
    {
        public NoWebgameInterface()
            : base(WebgameIds.NoGame)
        {
        }

        public override void OnWebgameDeviceEventSubmissions(Submission[] submissions)
        {
        }
    }
}
