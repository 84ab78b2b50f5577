using System;
using System.ServiceModel;
using MILATOR.Webgames.Shared;

namespace MILATOR.Webgames.Services
{
    /// <summary>
    /// The webgame server's service contract: a teacher's program opens a session, runs games in it
    /// and polls the pupils' joins and submissions back. Statuses travel as their numbers, since
    /// leaderboard statuses are values between the named members.
    /// </summary>
    [ServiceContract(Namespace = "http://webgames.milator/services")]
    public interface IWebgameService
    {
        [OperationContract]
        SessionHostInfo RequestSessionOpen(Guid appInstance, int userId, string teacher);

        [OperationContract]
        bool RequestSessionClose(int sessionId);

        [OperationContract]
        bool RequestSessionName(int sessionId, int nameMode, string nameList);

        [OperationContract]
        bool RequestGamePreload(int sessionId, Guid gameInstance, int webgameId, OptionValue[] options);

        [OperationContract]
        bool RequestGameStart(int sessionId, Guid gameInstance, int webgameId, OptionValue[] options);

        [OperationContract]
        bool RequestGamePage(int sessionId, int page);

        [OperationContract]
        bool RequestGameReview(int sessionId, PlayerOptionValue[] data);

        [OperationContract]
        bool RequestGameStop(int sessionId);

        [OperationContract]
        bool RequestGameStatus(int sessionId, int chipId, int status);

        [OperationContract]
        bool RequestGameObjectStatus(int sessionId, int index, int status);

        [OperationContract]
        WebgameHostUpdate RequestGameUpdate(int sessionId, int delaySeconds, int lastSubmissionId, int lastPlayerUpdateId);
    }
}
