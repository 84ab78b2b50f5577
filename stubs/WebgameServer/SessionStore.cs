// Stand-in for the online webgame server: the sessions it keeps in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MILATOR.Webgames.Shared;

namespace MILATOR.Webgames.Server
{
    /// <summary>
    /// One teacher's session: the game running in it and what its pupils sent.
    /// </summary>
    public class Session
    {
        public int SessionId { get; set; }
        public Guid AppInstance { get; set; }
        public int UserId { get; set; }
        public string Teacher { get; set; }
        public bool IsClosed { get; set; }
        public int NameMode { get; set; }
        public string NameList { get; set; }
        public int NameVersion { get; set; }
        public WebgameInfo Preloaded { get; set; }
        public WebgameInfo Game { get; set; }
        public Dictionary<int, OptionValue[]> Reviews = new Dictionary<int, OptionValue[]>();
        public Dictionary<string, OptionValue[]> SharedReviews = new Dictionary<string, OptionValue[]>();
        public List<Submission> Submissions = new List<Submission>();
        public List<PlayerUpdate> PlayerUpdates = new List<PlayerUpdate>();
        public List<int> Deaths = new List<int>();
        public int PlayerCount { get; set; }
    }

    /// <summary>
    /// Holds the sessions; every change wakes the teacher's update polls that wait on it.
    /// </summary>
    public class SessionStore
    {
        private readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();
        private readonly Random random = new Random();
        private readonly string pupilAddress;

        public SessionStore(string pupilAddress)
        {
            this.pupilAddress = pupilAddress;
        }

        public Session Open(Guid appInstance, int userId, string teacher)
        {
            lock (sessions)
            {
                int id;
                do
                {
                    id = random.Next(1, int.MaxValue);
                }
                while (sessions.ContainsKey(id));

                Session session = new Session() { SessionId = id, AppInstance = appInstance, UserId = userId, Teacher = teacher };
                sessions[id] = session;
                return session;
            }
        }

        public string GetUrl(Session session)
        {
            return pupilAddress + "?session=" + session.SessionId;
        }

        /// <summary>
        /// Runs the change on the open session with the id given, under the store's lock, and wakes the
        /// waiting polls. Returns false when there is no such open session.
        /// </summary>
        public bool Change(int sessionId, Func<Session, bool> change)
        {
            lock (sessions)
            {
                Session session;
                if (!sessions.TryGetValue(sessionId, out session) || session.IsClosed)
                {
                    return false;
                }

                bool result = change(session);
                Monitor.PulseAll(sessions);
                return result;
            }
        }

        /// <summary>
        /// Reads the session with the id given (open or closed) under the store's lock; null when unknown.
        /// </summary>
        public T Read<T>(int sessionId, Func<Session, T> read)
        {
            lock (sessions)
            {
                Session session;
                return sessions.TryGetValue(sessionId, out session) ? read(session) : default(T);
            }
        }

        /// <summary>
        /// Waits up to delaySeconds for submissions or player updates newer than the ids given, and
        /// returns them in ascending id order; null when the session is unknown or closed.
        /// </summary>
        public WebgameHostUpdate WaitForUpdate(int sessionId, int delaySeconds, int lastSubmissionId, int lastPlayerUpdateId)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(Math.Max(0, Math.Min(delaySeconds, 60)));
            lock (sessions)
            {
                while (true)
                {
                    Session session;
                    if (!sessions.TryGetValue(sessionId, out session) || session.IsClosed)
                    {
                        return null;
                    }

                    Submission[] submissions = session.Submissions.Where(s => s.SubmissionId > lastSubmissionId).ToArray();
                    PlayerUpdate[] playerUpdates = session.PlayerUpdates.Where(p => p.PlayerUpdateId > lastPlayerUpdateId).ToArray();
                    TimeSpan left = end - DateTime.UtcNow;
                    if (submissions.Length > 0 || playerUpdates.Length > 0 || left <= TimeSpan.Zero)
                    {
                        return new WebgameHostUpdate()
                        {
                            GameInstance = session.Game != null ? session.Game.GameInstance : Guid.Empty,
                            Submissions = submissions,
                            PlayerUpdates = playerUpdates
                        };
                    }

                    Monitor.Wait(sessions, left);
                }
            }
        }

        /// <summary>
        /// Records a player update of the action given and returns it with its new id.
        /// </summary>
        public static PlayerUpdate AddPlayerUpdate(Session session, PlayerUpdate update)
        {
            update.PlayerUpdateId = session.PlayerUpdates.Count + 1;
            session.PlayerUpdates.Add(update);
            return update;
        }
    }
}
