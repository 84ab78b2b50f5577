/*
 * Declares the callbacks an interface receives: device events with batched submissions, player
 * updates or a connection flag, and game events for preload, start, stop, page, review and status
 * changes.
 */
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface
{
    public interface IWebgameInterface
    {
        void OnWebgameDeviceEventSubmissions(Submission[] submissions);
        void OnWebgameDeviceEventPlayerUpdates(PlayerUpdate[] playerUpdates);
        /// <summary>
        /// Reports only whether the device is connected, not an error code.
        /// </summary>
        void OnWebgameDeviceEventError(bool isConnected);

        void OnWebgameEventGamePreload();
        void OnWebgameEventGameStart();
        void OnWebgameEventGameStop();
        void OnWebgameEventGamePage(int page);
        void OnWebgameEventGameReview(PlayerOptionValue[] data);
        void OnWebgameEventGameStatus(GameStatusEnum status, WebgamePlayer player);
        void OnWebgameEventGameObjectStatus(int index, ObjectStatusEnum status);
    }
}
