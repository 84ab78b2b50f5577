// Stand-in for the online webgame server: the operations of the Webgames.Services contract.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MILATOR.Webgames.Services;
using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Shared.Helpers;

namespace MILATOR.Webgames.Server
{
    /// <summary>
    /// Answers the teacher's program from what it sends; commands on an unknown or closed session
    /// answer false.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class WebgameService : IWebgameService
    {
        private readonly SessionStore sessions;

        public WebgameService(SessionStore sessions)
        {
            this.sessions = sessions;
        }

        public SessionHostInfo RequestSessionOpen(Guid appInstance, int userId, string teacher)
        {
            Session session = sessions.Open(appInstance, userId, teacher);
            return new SessionHostInfo() { SessionId = session.SessionId, Url = sessions.GetUrl(session) };
        }

        public bool RequestSessionClose(int sessionId)
        {
            return sessions.Change(sessionId, s => { s.IsClosed = true; return true; });
        }

        public bool RequestSessionName(int sessionId, int nameMode, string nameList)
        {
            return sessions.Change(sessionId, s =>
            {
                s.NameMode = nameMode;
                s.NameList = nameList;
                s.NameVersion++;
                return true;
            });
        }

        public bool RequestGamePreload(int sessionId, Guid gameInstance, int webgameId, OptionValue[] options)
        {
            return sessions.Change(sessionId, s =>
            {
                s.Preloaded = new WebgameInfo() { SessionId = sessionId, GameInstance = gameInstance, WebgameId = webgameId, Options = options, TimeStamp = DateTime.UtcNow };
                return true;
            });
        }

        public bool RequestGameStart(int sessionId, Guid gameInstance, int webgameId, OptionValue[] options)
        {
            return sessions.Change(sessionId, s =>
            {
                // Starting the preloaded game instance starts the game and options preloaded, whatever is sent.
                if (s.Preloaded != null && s.Preloaded.GameInstance == gameInstance)
                {
                    webgameId = s.Preloaded.WebgameId;
                    options = s.Preloaded.Options;
                }
                s.Game = new WebgameInfo()
                {
                    SessionId = sessionId,
                    GameInstance = gameInstance,
                    WebgameId = webgameId,
                    Options = options,
                    PlayerStatus = new Dictionary<int, GameStatusEnum>(),
                    ObjectStatus = new Dictionary<int, ObjectStatusEnum>(),
                    TimeStamp = DateTime.UtcNow
                };
                s.Reviews.Clear();
                s.SharedReviews.Clear();
                return true;
            });
        }

        public bool RequestGamePage(int sessionId, int page)
        {
            return sessions.Change(sessionId, s =>
            {
                if (s.Game == null)
                {
                    return false;
                }

                s.Game.Page = page;
                return true;
            });
        }

        public bool RequestGameReview(int sessionId, PlayerOptionValue[] data)
        {
            return sessions.Change(sessionId, s =>
            {
                s.Game = null;
                foreach (PlayerOptionValue pair in data ?? new PlayerOptionValue[0])
                {
                    s.Reviews[pair.PlayerId] = pair.Data;

                    // Shared review data is kept under the value of its "shared" option.
                    string key = pair.PlayerId == 0 ? pair.Data.ReadAsString("shared") : null;
                    if (key != null)
                    {
                        s.SharedReviews[key] = pair.Data;
                    }
                }
                return true;
            });
        }

        public bool RequestGameStop(int sessionId)
        {
            return sessions.Change(sessionId, s =>
            {
                s.Game = null;
                return true;
            });
        }

        public bool RequestGameStatus(int sessionId, int chipId, int status)
        {
            return sessions.Change(sessionId, s =>
            {
                if (s.Game == null)
                {
                    return false;
                }

                // Chip 0 sets the status of everyone and drops the players' own statuses.
                if (chipId == 0)
                {
                    s.Game.Status = (GameStatusEnum)status;
                    s.Game.PlayerStatus.Clear();
                }
                else
                {
                    s.Game.PlayerStatus[chipId] = (GameStatusEnum)status;
                }
                return true;
            });
        }

        public bool RequestGameObjectStatus(int sessionId, int index, int status)
        {
            return sessions.Change(sessionId, s =>
            {
                if (s.Game == null)
                {
                    return false;
                }

                // Index -1 stands for every object.
                if (index == -1)
                {
                    s.Game.ObjectStatus.Clear();
                }

                s.Game.ObjectStatus[index] = (ObjectStatusEnum)status;
                return true;
            });
        }

        public WebgameHostUpdate RequestGameUpdate(int sessionId, int delaySeconds, int lastSubmissionId, int lastPlayerUpdateId)
        {
            return sessions.WaitForUpdate(sessionId, delaySeconds, lastSubmissionId, lastPlayerUpdateId);
        }
    }
}
