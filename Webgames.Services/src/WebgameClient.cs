/*
 * Client-side proxy for the webgame service. Each method forwards its arguments to the matching
 * operation on Channel, the proxy that ClientBase builds for the contract. The return value comes
 * back unchanged. Only the two status methods do more: they take enums and pass their numeric
 * values.
 */
using System;
using System.ServiceModel;
using MILATOR.Webgames.Shared;

namespace MILATOR.Webgames.Services
{
    /// <summary>
    /// Client proxy of the webgame server. The parameterless constructor takes its endpoint and binding
    /// from the application's configuration file (system.serviceModel/client, contract
    /// MILATOR.Webgames.Services.IWebgameService).
    /// </summary>
    public class WebgameClient : ClientBase<IWebgameService>
    {
        /// <summary>
        /// The empty body leaves the work to ClientBase's parameterless constructor. It picks the
        /// contract's endpoint from configuration and throws if none, or more than one, is found.
        /// </summary>
        public WebgameClient()
        {
        }

        public SessionHostInfo RequestSessionOpen(Guid appInstance, int userId, string teacher)
        {
            return Channel.RequestSessionOpen(appInstance, userId, teacher);
        }

        public bool RequestSessionClose(int sessionId)
        {
            return Channel.RequestSessionClose(sessionId);
        }

        public bool RequestSessionName(int sessionId, int nameMode, string nameList)
        {
            return Channel.RequestSessionName(sessionId, nameMode, nameList);
        }

        public bool RequestGamePreload(int sessionId, Guid gameInstance, int webgameId, OptionValue[] options)
        {
            return Channel.RequestGamePreload(sessionId, gameInstance, webgameId, options);
        }

        public bool RequestGameStart(int sessionId, Guid gameInstance, int webgameId, OptionValue[] options)
        {
            return Channel.RequestGameStart(sessionId, gameInstance, webgameId, options);
        }

        public bool RequestGamePage(int sessionId, int page)
        {
            return Channel.RequestGamePage(sessionId, page);
        }

        public bool RequestGameReview(int sessionId, PlayerOptionValue[] data)
        {
            return Channel.RequestGameReview(sessionId, data);
        }

        public bool RequestGameStop(int sessionId)
        {
            return Channel.RequestGameStop(sessionId);
        }

        /// <summary>
        /// The cast sends the enum's number. A value that lies between named members passes through
        /// unchanged.
        /// </summary>
        public bool RequestGameStatus(int sessionId, int chipId, GameStatusEnum status)
        {
            return Channel.RequestGameStatus(sessionId, chipId, (int)status);
        }

        /// <summary>
        /// The cast works the same way as in RequestGameStatus: the contract carries only the
        /// number.
        /// </summary>
        public bool RequestGameObjectStatus(int sessionId, int index, ObjectStatusEnum status)
        {
            return Channel.RequestGameObjectStatus(sessionId, index, (int)status);
        }

        /// <summary>
        /// Each call is one round trip through Channel, and the proxy keeps no last-seen ids of its
        /// own.
        /// </summary>
        public WebgameHostUpdate RequestGameUpdate(int sessionId, int delaySeconds, int lastSubmissionId, int lastPlayerUpdateId)
        {
            return Channel.RequestGameUpdate(sessionId, delaySeconds, lastSubmissionId, lastPlayerUpdateId);
        }
    }
}
