using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface;

namespace MILATOR.Response.Webgame.Device
{
    /// <summary>
    /// What ever generates and handles <<see cref="WebgameCommand"/>/<<see cref="WebgameEvent"/> must implement this interface.
    /// </summary>
    public interface IWebgameDevice
    {
        #region Device implementation
        /// <summary>
        /// Invokes command NameMode.
        /// </summary>
        bool OnWebgameDeviceCommandNameMode(NameModeEnum nameMode, string nameList);

        /// <summary>
        /// Invokes command GamePreload.
        /// </summary>
        bool OnWebgameDeviceCommandGamePreload(System.Guid gameInstance, int webgameId, OptionValue[] options);

        /// <summary>
        /// Invokes command GameStart.
        /// </summary>
        /// <returns></returns>
        bool OnWebgameDeviceCommandGameStart(System.Guid gameInstance, int webgameId, OptionValue[] options);

        /// <summary>
        /// Invokes command GamePage.
        /// </summary>
        /// <returns></returns>
        bool OnWebgameDeviceCommandGamePage(int page);

        /// <summary>
        /// Invokes command GameReview.
        /// </summary>
        /// <returns></returns>
        bool OnWebgameDeviceCommandGameReview(PlayerOptionValue[] data);

        /// <summary>
        /// Invokes command GameStop.
        /// </summary>
        /// <returns></returns>
        bool OnWebgameDeviceCommandGameStop();

        /// <summary>
        /// Invokes command GameStatus.
        /// </summary>
        /// <returns></returns>
        bool OnWebgameDeviceCommandGameStatus(GameStatusEnum status, WebgamePlayer player);

        /// <summary>
        /// Invokes command GameObjectStatus.
        /// </summary>
        /// <returns></returns>
        bool OnWebgameDeviceCommandGameObjectStatus(int index, ObjectStatusEnum status);

        /// <summary>
        /// Invokes command SessionOpen.
        /// </summary>
        bool OnWebgameDeviceCommandSessionOpen(int userId, string teacher);

        /// <summary>
        /// Invokes command SessionClose.
        /// </summary>
        void OnWebgameDeviceCommandSessionClose();

        /// <summary>
        /// Url of present session, empty if session not open.
        /// </summary>
        string Url { get; }

        /// <summary>
        /// The webgame interface to link to the device.
        /// </summary>
        IWebgameInterface Interface { set; }
        #endregion
    }

    /// <summary>
    /// Webgame errors.
    /// </summary>
    public enum WebgameErrorEnum
    {
        /// <summary>
        /// General setup error (for example could not open session).
        /// </summary>
        SetupError,

        /// <summary>
        /// Fatal general setup error.
        /// </summary>
        SetupFatal,

        /// <summary>
        /// Update disconnected.
        /// </summary>
        UpdateDisconnect,

        /// <summary>
        /// Update reconnected.
        /// </summary>
        UpdateReconnect
    }
}
