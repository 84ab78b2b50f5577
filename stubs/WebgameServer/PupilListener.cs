// Stand-in for the online webgame server: the pupils' side, a JSON API in the shapes of the
// Webgames.Shared client types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using MILATOR.Webgames.Shared;

namespace MILATOR.Webgames.Server
{
    /// <summary>
    /// Serves pupils under {base}play/, every call with ?session=N (and &amp;player=P once joined):
    /// GET "" or "session" gives the SessionClientInfo, GET "update" the WebgameClientUpdate; POST
    /// "join" gives the pupil's Join PlayerUpdate (with its PlayerId), POST "name" takes an Identity
    /// (a Guid picks from the class list), POST "start" and "leave", POST "submit" takes a Submission.
    /// Unknown or closed sessions answer 410, malformed calls 400.
    /// </summary>
    public class PupilListener
    {
        /// <summary>
        /// Answers pupils' HTTP calls against the shared SessionStore. Start opens the HttpListener
        /// and a background thread that takes each request and queues it to the thread pool. There,
        /// Answer takes the action from the last path segment and the session and player numbers
        /// from the query string. It reads sessions through sessions.Read and changes them through
        /// sessions.Change, then returns a status and leaves any body in result[0]. Serve turns
        /// that body into JSON unless it is already bytes. Any exception from Answer becomes 400,
        /// and Stop closes the listener, which ends the loop.
        /// </summary>
        private readonly SessionStore sessions;
        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        public PupilListener(SessionStore sessions, string prefix)
        {
            this.sessions = sessions;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Listen) { IsBackground = true, Name = "Pupils" };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(o => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                object[] result = new object[1];
                int status;
                try
                {
                    status = Answer(context.Request, result);
                }
                catch (Exception)
                {
                    status = 400;
                }

                response.StatusCode = status;
                if (result[0] != null)
                {
                    byte[] json = result[0] as byte[] ?? ToJson(result[0]);
                    response.ContentType = "application/json; charset=utf-8";
                    response.OutputStream.Write(json, 0, json.Length);
                }
                response.Close();
            }
            catch (Exception)
            {
                // The listener may already have answered and closed the response (e.g. 411 for a
                // POST without a length).
            }
        }

        private int Answer(HttpListenerRequest request, object[] result)
        {
            string action = request.Url.AbsolutePath.TrimEnd('/');
            action = action.Substring(action.LastIndexOf('/') + 1).ToLowerInvariant();
            bool isPost = request.HttpMethod == "POST";
            int sessionId, playerId;
            int.TryParse(request.QueryString["session"], out sessionId);
            bool hasPlayer = int.TryParse(request.QueryString["player"], out playerId);

            if (!sessions.Read(sessionId, s => s != null && (!s.IsClosed || action == "update")))
            {
                return 410;
            }

            switch (action)
            {
                case "play":
                case "session":
                    // Written under the store's lock, as the game's state may change meanwhile.
                    result[0] = sessions.Read(sessionId, s => ToJson(GetClientInfo(s)));
                    return 200;
                case "update":
                    result[0] = sessions.Read(sessionId, s => ToJson(GetClientUpdate(s)));
                    return 200;
                case "join":
                    if (!isPost)
                    {
                        return 400;
                    }
                    sessions.Change(sessionId, s =>
                    {
                        result[0] = SessionStore.AddPlayerUpdate(s, new PlayerUpdate() { PlayerId = ++s.PlayerCount, Action = PlayerUpdate.ActionEnum.Join });
                        return true;
                    });
                    return 200;
            }

            if (!isPost || !hasPlayer || !sessions.Read(sessionId, s => playerId >= 1 && playerId <= s.PlayerCount && !s.Deaths.Contains(playerId)))
            {
                return 400;
            }

            switch (action)
            {
                case "name":
                    Identity identity = ReadJson<Identity>(request.InputStream);
                    PlayerUpdate name = string.IsNullOrEmpty(identity.Guid)
                        ? new PlayerUpdate() { PlayerId = playerId, Action = PlayerUpdate.ActionEnum.Name, Forename = identity.Forename, Surname = identity.Surname, UniqueId = identity.UniqueId }
                        : new PlayerUpdate() { PlayerId = playerId, Action = PlayerUpdate.ActionEnum.Pick, PickGuid = identity.Guid };
                    sessions.Change(sessionId, s => { result[0] = SessionStore.AddPlayerUpdate(s, name); return true; });
                    return 200;
                case "start":
                case "leave":
                    bool leave = action == "leave";
                    sessions.Change(sessionId, s =>
                    {
                        if (leave)
                        {
                            s.Deaths.Add(playerId);
                        }
                        result[0] = SessionStore.AddPlayerUpdate(s, new PlayerUpdate() { PlayerId = playerId, Action = leave ? PlayerUpdate.ActionEnum.Leave : PlayerUpdate.ActionEnum.Start });
                        return true;
                    });
                    return 200;
                case "submit":
                    Submission submission = ReadJson<Submission>(request.InputStream);
                    bool accepted = sessions.Change(sessionId, s =>
                    {
                        // Submissions are taken only while a game runs.
                        if (s.Game == null || submission.Fields == null)
                        {
                            return false;
                        }
                        submission.PlayerId = playerId;
                        submission.SubmissionId = s.Submissions.Count + 1;
                        s.Submissions.Add(submission);
                        result[0] = submission;
                        return true;
                    });
                    return accepted ? 200 : 409;
                default:
                    return 404;
            }
        }

        private static SessionClientInfo GetClientInfo(Session s)
        {
            return new SessionClientInfo()
            {
                SessionId = s.SessionId,
                GameInfo = s.Game,
                Teacher = s.Teacher,
                NameMode = s.NameMode,
                NameVersion = s.NameVersion,
                NameList = s.NameList != null ? NameHelper.ParseNameList(s.NameList) : null,
                Reviews = new Dictionary<int, OptionValue[]>(s.Reviews),
                SharedReviews = new Dictionary<string, OptionValue[]>(s.SharedReviews)
            };
        }

        private static WebgameClientUpdate GetClientUpdate(Session s)
        {
            WebgameClientUpdate update = new WebgameClientUpdate()
            {
                WebgameInfos = s.Game != null ? new[] { s.Game } : new WebgameInfo[0],
                NameModes = new[] { new NameModeUpdate() { SessionId = s.SessionId, NameMode = s.NameMode, NameVersion = s.NameVersion, NameList = s.NameList != null ? NameHelper.ParseNameList(s.NameList) : null } },
                Pages = new PageUpdate[0],
                Statuses = new StatusUpdate[0],
                ObjectStatuses = new ObjectStatusUpdate[0],
                ReviewUpdates = new[] { new ReviewUpdate() { SessionId = s.SessionId, Data = s.Reviews.Select(r => new PlayerOptionValue() { PlayerId = r.Key, Data = r.Value }).ToArray() } },
                Deaths = s.Deaths.ToArray(),
                Kill = s.IsClosed
            };

            if (s.Game != null)
            {
                update.Pages = new[] { new PageUpdate() { SessionId = s.SessionId, Page = s.Game.Page } };
                List<StatusUpdate> statuses = s.Game.PlayerStatus.Select(p => new StatusUpdate() { SessionId = s.SessionId, PlayerId = p.Key, Status = p.Value }).ToList();
                if (s.Game.Status.HasValue)
                {
                    statuses.Insert(0, new StatusUpdate() { SessionId = s.SessionId, PlayerId = 0, Status = s.Game.Status.Value });
                }
                update.Statuses = statuses.ToArray();
                update.ObjectStatuses = s.Game.ObjectStatus.Select(o => new ObjectStatusUpdate() { SessionId = s.SessionId, ObjectIndex = o.Key, ObjectStatus = o.Value }).ToArray();
            }

            return update;
        }

        // Maps are written as lists of Key/Value pairs: Mono cannot write number keys in the simple dictionary format.
        private static readonly DataContractJsonSerializerSettings jsonSettings = new DataContractJsonSerializerSettings();

        private static T ReadJson<T>(Stream stream)
        {
            return (T)new DataContractJsonSerializer(typeof(T), jsonSettings).ReadObject(stream);
        }

        private static byte[] ToJson(object value)
        {
            MemoryStream buffer = new MemoryStream();
            new DataContractJsonSerializer(value.GetType(), jsonSettings).WriteObject(buffer, value);
            return buffer.ToArray();
        }
    }
}
