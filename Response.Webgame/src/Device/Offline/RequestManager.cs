/*
 * Serves the HTTP requests of the offline web game from state held in GameManager. GetResponse
 * normalises the path, serves embedded files whose extension is known and otherwise dispatches on
 * the path to a handler that parses the query string. Handlers return Gone when the client's
 * session id no longer matches the current session, then build JsonModel responses from
 * GameManager's name list, reviews, object statuses and game status. Rendered Razor views are held
 * in two caches, the registration page keyed by name version and the full game payload keyed by
 * game instance, and each cache has its own lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;

using RazorEngine;

using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Shared.Helpers;
using MILATOR.Webgames.Shared.ViewModels;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public static class RequestManager
    {
        /// <summary>
        /// Shared by both long-poll handlers to vary each poll's length, so that waiting clients do
        /// not all return at once.
        /// </summary>
        private static Random random = new Random();
        /// <summary>
        /// Lower-case fragments matched as substrings of the lower-cased user agent on the root
        /// page; for example "MSIE 8.0" contains "msie 8." and gets NotSupported.html.
        /// </summary>
        private static readonly string[] unsupportedUserAgents = new string[] { "blackberry", "msie 8.", "msie 7.", "msie 6." };
        /// <summary>
        /// Sent unchanged to each joining client as session_timeout.
        /// </summary>
        private static int sessionTimeout = 8000;
        /// <summary>
        /// The nameCache fields record the GameManager registration state that nameCachePage was
        /// last rendered from; nameCacheVersion is what AddNameToData compares against to decide
        /// whether to render again.
        /// </summary>
        private static String nameCachePassword = null;
        private static String nameCacheTeacher = null;
        private static List<Identity> nameCacheList = null;
        private static int nameCacheMode = -1;
        private static String nameCachePage = null;
        private static int nameCacheVersion = -1;
        /// <summary>
        /// Guards rebuilding the registration page cache, so concurrent joins render it only once
        /// per name version.
        /// </summary>
        private static object nameCacheLock = new Object();

        /// <summary>
        /// Prefix of embedded resource names; GetResource adds the request path to it with slashes
        /// turned into dots.
        /// </summary>
        const string resourcesBasePath = "MILATOR.Response.Webgame.Device.Offline.Resources.";
        
        public static int LocaleId { get; set; }

        /// <summary>
        /// Extensions served straight from embedded resources, each with the content type sent
        /// back; a path whose extension is not listed goes on to the route switch.
        /// </summary>
        private static readonly StaticResource[] statics = new StaticResource[] {
          new StaticResource("jpg", "image/jpeg"),
          new StaticResource("png", "image/png"),
          new StaticResource("ico", "image/x-icon"),
          new StaticResource("ttf", "application/x-font-ttf"),
          new StaticResource("eot", "application/vnd.ms-fontobject"),
          new StaticResource("woff", "application/font-woff"),
          new StaticResource("js", "application/javascript"),
          new StaticResource("css", "text/css")
        };

        /// <summary>
        /// Entry point for each request; path and query come from the URL and the user agent may be
        /// null. Static files are looked up before any route, so a route name that ends in a listed
        /// extension is never reached.
        /// </summary>
        public static WebResponse GetResponse(string path, string query, string userAgent)
        {
            // Decodes and turns backslashes into slashes, then strips a single leading and a
            // single trailing slash, so "/request/start/" becomes "request/start" and "/" becomes
            // the empty root path.
            path = HttpUtility.UrlDecode(path).Replace('\\', '/');
            if (path != null && path.Length > 0 && path[0] == '/')
                path = path.Substring(1);
            if (path != null && path.Length > 0 && path[path.Length - 1] == '/')
                path = path.Substring(0, path.Length - 1);
            
            string ext = GetPathExtension(path);
            // Compares the extension without regard to case, so "LOGO.PNG" is served as image/png.
            StaticResource staticResource = Array.Find(statics, n => String.Equals(n.Extension, ext, StringComparison.InvariantCultureIgnoreCase));
            
            if (staticResource != null)
            {
                // Returns null when no embedded resource has that name, which becomes NotFound.
                Stream resource = GetResource(path);
                if (resource == null)
                    return WebResponse.NotFound;

                // Static files pass true as the third argument, while every generated response in
                // this class passes false.
                return new WebResponse(resource, staticResource.ContentType, true);
            }
            
            NameValueCollection get;
            // Routes compare in lower case. Query values are parsed with int.Parse and new Guid,
            // so a missing or malformed value throws instead of returning BadRequest.
            switch (path.ToLower())
            {
                case "":
                    // A null user agent skips the check and gets Index.html.
                    if (userAgent != null)
                    {
                        userAgent = userAgent.ToLower();
                        foreach (string unsupported in unsupportedUserAgents)
                        {
                            if (userAgent.Contains(unsupported))
                                return new WebResponse(GetStaticPage("NotSupported.html"), false);
                        }
                    }
                    return new WebResponse(GetStaticPage("Index.html"), false);
                case "hello":
                    return WebResponse.OK;
                case "request/preload":
                    return new WebResponse(GetStaticPage("Preload.txt"), false);
                case "request/shared":
                    get = HttpUtility.ParseQueryString(query);
                    // The shared value is the key into GameManager.SharedReviews.
                    return OnRequestShared(int.Parse(get["session"]), get["shared"]);
                case "request/start":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRequestStart(int.Parse(get["session"]), int.Parse(get["player"]));
                case "request/registration":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRequestRegistration(int.Parse(get["session"]));
                case "request/refresh":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRequestRefresh(int.Parse(get["session"]), int.Parse(get["player"]));
                case "request/update":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRequestUpdate(int.Parse(get["session"]), int.Parse(get["player"]));
                case "request/game":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRequestGame(int.Parse(get["session"]), new Guid(get["game"]));
                case "registration/join":
                    get = HttpUtility.ParseQueryString(query);
                    // Join needs no valid session, because a new or returning client may still
                    // hold an old session id; accepted is the name mode the client last agreed to.
                    return OnRegistrationJoin(get["password"], get["machine"], int.Parse(get["session"]), int.Parse(get["accepted"]));
                case "registration/update":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRegistrationUpdate(int.Parse(get["session"]), int.Parse(get["player"]));
                case "registration/refresh":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRegistrationRefresh(int.Parse(get["session"]));
                case "registration/anon":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRegistrationAnon(int.Parse(get["session"]), int.Parse(get["player"]));
                case "registration/text":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRegistrationText(int.Parse(get["session"]), int.Parse(get["player"]), get["forename"], get["surname"]);
                case "registration/pick":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRegistrationPick(int.Parse(get["session"]), int.Parse(get["player"]), get["pick"]);
                case "registration/leave":
                    get = HttpUtility.ParseQueryString(query);
                    return OnRegistrationLeave(int.Parse(get["session"]), int.Parse(get["player"]));
                case "submit":
                    get = HttpUtility.ParseQueryString(query);
                    // Form values arrive as field0, field1 and so on, and GetGetArray collects
                    // them in order.
                    return OnSubmit(int.Parse(get["session"]), int.Parse(get["player"]), new Guid(get["game"]), int.Parse(get["page"]), get["guid"], GetGetArray(get, "field"));
            }

            return WebResponse.NotFound;
        }

        /// <summary>
        /// Registers a typed forename and surname. It succeeds only while the session uses text
        /// naming and GameManager accepts the registration, and any other case gives BadRequest.
        /// </summary>
        private static WebResponse OnRegistrationText(int session, int player, String forename, String surname)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;

            if (GameManager.NameMode == (int) NameModeEnum.Text)
            {
                if (GameManager.RegisterByText(player, forename, surname))
                {
                    return WebResponse.OK;
                }
            }
            return WebResponse.BadRequest;
        }
        
        /// <summary>
        /// Registers by choosing a name from the list; pick is passed unchanged to
        /// GameManager.RegisterByPick and needs the session to be in pick mode.
        /// </summary>
        private static WebResponse OnRegistrationPick(int session, int player, String pick)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;
            
            if (GameManager.NameMode == (int) NameModeEnum.Pick)
            {
                if (GameManager.RegisterByPick(player, pick))
                {
                    return WebResponse.OK;
                }
            }
            return WebResponse.BadRequest;
        }
        
        /// <summary>
        /// Removes the player from the session and gives BadRequest when GameManager.Leave returns
        /// false.
        /// </summary>
        private static WebResponse OnRegistrationLeave(int session, int player)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;
            
            if (GameManager.SessionId == session)
            {
                if (GameManager.Leave(player))
                {
                    return WebResponse.OK;
                }
            }
            return WebResponse.BadRequest;
        }

        /// <summary>
        /// Anonymous players send no name, so this only confirms that the session is in anonymous
        /// mode and changes no state.
        /// </summary>
        private static WebResponse OnRegistrationAnon(int session, int player)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;

            if (GameManager.SessionId == session)
            {
                if (GameManager.NameMode == (int) NameModeEnum.Anon)
                {
                    return WebResponse.OK;
                }
            }
            return WebResponse.BadRequest;
        }
        
        /// <summary>
        /// Long poll for the lobby. It checks for a change about every 100 ms for 40 to 49 rounds,
        /// so it holds the request for about 4 to 5 seconds unless something changes. The sleep
        /// comes before each check, so even an immediate change is reported after at least 100 ms.
        /// Each round looks at the session again, so a new session ends the poll with Gone.
        /// </summary>
        private static WebResponse OnRegistrationUpdate(int session, int player)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;
            
            int iterations = random.Next(40, 50);
            for(int loop = 0; loop < iterations; loop++)
            {
                System.Threading.Thread.Sleep(100);
                if (session != GameManager.SessionId)
                    return WebResponse.Gone;

                bool changed = GameManager.HasPlayerChanged(player);
                if (changed)
                {
                    // A timeout and a change give the same lobby response; the client compares
                    // session_regversion to decide whether to fetch registration again.
                    return GetLobbyResponse();
                }
            }
            return GetLobbyResponse();
        }

        /// <summary>
        /// Non-blocking form of the lobby poll, returning the current name version at once.
        /// </summary>
        private static WebResponse OnRegistrationRefresh(int session)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;

            return GetLobbyResponse();
        }

        /// <summary>
        /// GameManager.Join returns 0 when the machine cannot join. Otherwise the reply carries the
        /// player number, current session, locale, the rendered registration page and the session
        /// timeout.
        /// </summary>
        private static WebResponse OnRegistrationJoin(String password, String machine, int session, int accepted)
        {
            int player = GameManager.Join(machine);
            if (player != 0)
            {
                JsonModel data = new JsonModel("join");
                data.Add("session_player", player);
                data.Add("session_id", GameManager.SessionId);
                data.Add("session_locale", LocaleId);
                AddNameToData(data);
                // session_accepted echoes the name mode only if the client is in the current
                // session and already accepted that mode. Otherwise it is -1 and session_requested
                // tells the client which mode to register with; a client from an old session
                // always takes this path.
                if (session == GameManager.SessionId)
                {
                    if (accepted == GameManager.NameMode)
                    {
                        data.Add("session_accepted", GameManager.NameMode);
                    }
                    else
                    {
                        data.Add("session_accepted", -1);
                        data.Add("session_requested", GameManager.NameMode);
                    }
                }
                else
                {
                    data.Add("session_accepted", -1);
                    data.Add("session_requested", GameManager.NameMode);
                }
                data.Add("session_timeout", sessionTimeout);
                return new WebResponse(data, false);
            }
            return WebResponse.BadRequest;
        }

        /// <summary>
        /// Returns the current registration page and name version for a client already in the
        /// session, without joining again.
        /// </summary>
        private static WebResponse OnRequestRegistration(int session)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;
            
            if (GameManager.SessionId == session)
            {
                JsonModel data = new JsonModel("join");
                data.Add("session_id", GameManager.SessionId);
                AddNameToData(data);
                return new WebResponse(data, false);
            }
            return WebResponse.BadRequest;
        }

        /// <summary>
        /// Returns the shared review options stored under the given key as JSON, or BadRequest when
        /// no shared reviews exist or the key is absent.
        /// </summary>
        private static WebResponse OnRequestShared(int session, String shared)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;

            if (GameManager.SharedReviews == null)
                return WebResponse.BadRequest;
            // SharedReviews is locked while it is read, so callers that change it must take the
            // same lock.
            lock (GameManager.SharedReviews)
            {
                OptionValue[] options;
                if (GameManager.SharedReviews.TryGetValue(shared, out options))
                {
                    return new WebResponse(OptionsHelper.ConvertToJson(options), "application/json", false);
                }
            }
            return WebResponse.BadRequest;
        }

        /// <summary>
        /// Returns the full rendered game: title, palettes, every page and the review template. The
        /// game must be the current instance and WebgameId must be non-zero.
        /// </summary>
        private static WebResponse OnRequestGame(int session, Guid game)
        {
            if (GameManager.SessionId != session)
                return WebResponse.Gone;
            
            if (GameManager.WebgameId == 0 || GameManager.GameInstance != game)
                return WebResponse.BadRequest;

            // Cached by the instance Guid as text, the same key that PrecacheStaticGame uses, so a
            // precached game skips rendering here. Two requests that both miss may each render,
            // and the later one replaces the earlier in the cache.
            String cacheKey = game.ToString();
            WebResponse cacheResponse = GetCachedResponse(cacheKey);
            if (cacheResponse == null)
            {
                cacheResponse = GetStaticGameResponse(GameManager.GameInstance, GameManager.WebgameId, GameManager.Options);
                SetCachedResponse(cacheKey, cacheResponse);
            }
            return cacheResponse;
        }
        
        /// <summary>
        /// Non-blocking form of the game poll, returning the player's current state at once.
        /// </summary>
        private static WebResponse OnRequestRefresh(int session, int player)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;

            return GetUpdateResponse(player);
        }

        /// <summary>
        /// Long poll for game state, with the same 40 to 49 rounds of 100 ms as the lobby poll.
        /// Here the check comes before the sleep, so a change that is already pending is returned
        /// at once.
        /// </summary>
        private static WebResponse OnRequestUpdate(int session, int player)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;

            int iterations = random.Next(40, 50);
            for (int loop = 0; loop < iterations; loop++)
            {
                if (session != GameManager.SessionId)
                    return WebResponse.Gone;

                bool changed = GameManager.HasPlayerChanged(player);
                if (changed)
                {
                    return GetUpdateResponse(player);
                }
                System.Threading.Thread.Sleep(100);
            }
            return GetUpdateResponse(player);
        }

        /// <summary>
        /// Marks the player as started. With no game running it then returns the player's review
        /// data if they have any, or a "nogame" reply; with a game running it returns a snapshot of
        /// the game.
        /// </summary>
        private static WebResponse OnRequestStart(int session, int player)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;
            
            // A session id of 0 means no session is open; this also gives BadRequest when
            // GameManager.Start refuses the player.
            if (GameManager.SessionId == 0 || !GameManager.Start(player))
                return WebResponse.BadRequest;
            
            //Player confirmed as joined/registered and status now in lists so fetch it
            if (GameManager.WebgameId == 0)
            {
                // WebgameId 0 with reviews present means the session is showing review results and
                // not a live game.
                if (GameManager.Reviews != null)
                {
                    lock (GameManager.Reviews)
                    {
                        if (GameManager.Reviews.ContainsKey(player))
                        {
                            JsonModel data = new JsonModel("review");
                            OptionValue[] options;
                            if (GameManager.Reviews.TryGetValue(player, out options))
                            {
                                data.Add("session_reviewdata", OptionsHelper.ConvertToJson(options));
                            }
                            else
                            {
                                return WebResponse.BadRequest;
                            }
                            return new WebResponse(data, false);
                        }
                        else
                        {
                            return GetNoGameResponse();
                        }
                    }
                }
                
                return GetNoGameResponse();
            }
            return GetGameResponse();
        }

        /// <summary>
        /// The lobby reply carries only the name version; the client compares it with its own copy
        /// to see whether the name list changed.
        /// </summary>
        private static WebResponse GetLobbyResponse()
        {
            JsonModel data = new JsonModel("lobby");
            data.Add("session_regversion", GameManager.NameVersion);
            return new WebResponse(data, false);
        }

        /// <summary>
        /// Builds the poll reply. With no game instance it carries an empty game_guid and the
        /// player's review data, or an empty string when there is none. With a game it carries the
        /// guid, any review data, the object statuses, the shared status and then the player's own
        /// status, and the page when one is set.
        /// </summary>
        private static WebResponse GetUpdateResponse(int player)
        {
            JsonModel data = new JsonModel("update");
            Guid gameInstance = GameManager.GameInstance;
            if (GameManager.GameInstance == Guid.Empty)
            {
                data.Add("game_guid", String.Empty);
                OptionValue[] options;
                if (GameManager.Reviews != null && GameManager.Reviews.TryGetValue(player, out options))
                {
                    data.Add("session_reviewdata", OptionsHelper.ConvertToJson(options));
                }
                else
                {
                    data.Add("session_reviewdata", String.Empty);
                }
            }
            else
            {
                data.Add("game_guid", GameManager.GameInstance);
                if (GameManager.Reviews != null)
                {
                    OptionValue[] options;
                    if (GameManager.Reviews.TryGetValue(player, out options))
                    {
                        data.Add("session_reviewdata", OptionsHelper.ConvertToJson(options));
                    }
                }
                AddObjectUpdateToData(data, GameManager.ObjectStatus);
                if (GameManager.Status != null)
                {
                    AddStatusUpdateToData(data, GameManager.Status);
                }
                if (GameManager.PlayerStatus != null && GameManager.PlayerStatus.ContainsKey(player))
                {
                    AddStatusUpdateToData(data, GameManager.PlayerStatus[player]);
                }
                // A Page of -1 means no page is set, and game_page is then left out of the reply.
                if (GameManager.Page != -1)
                {
                    data.Add("game_page", GameManager.Page);
                }
            }
            data.Add("session_regversion", GameManager.NameVersion);
            return new WebResponse(data, false);
        }
        
        /// <summary>
        /// Renders the whole game payload once from the options. The theme and the two palettes are
        /// read from the options, and each palette is included only when present. The result is
        /// compressed with Zip so that the cached copy is sent in compressed form on every request.
        /// </summary>
        private static WebResponse GetStaticGameResponse(Guid gameInstance, int webgameId, OptionValue[] options)
        {
            JsonModel data = new JsonModel("new");

            string theme = options.ReadAsString("theme");
            WebgameViewModel model = ViewModelHelper.CreateModel(webgameId, options, theme);

            data.Add("game_guid", gameInstance);
            data.Add("game_title", model.Title);

            string chippalette = options.ReadAsString("chippalette");
            if (chippalette != null)
            {
                data.Add("game_chippalette", chippalette);
            }

            string blockpalette = options.ReadAsString("blockpalette");
            if (blockpalette != null)
            {
                data.Add("game_blockpalette", blockpalette);
            }
            
            AddWebgameModelToData(data, model);
            AddReviewTemplateToData(data, model);
            
            WebResponse response = new WebResponse(data, false);
            response.Zip();

            return response;
        }

        /// <summary>
        /// Tells a started player that no game or review is running yet.
        /// </summary>
        private static WebResponse GetNoGameResponse()
        {
            JsonModel data = new JsonModel("nogame");
            return new WebResponse(data, false);
        }

        /// <summary>
        /// First snapshot of a running game. Unlike the poll reply it always includes game_page, so
        /// a negative page becomes 0, and a null status renders as unlocked.
        /// </summary>
        private static WebResponse GetGameResponse()
        {
            JsonModel data = new JsonModel("game");
            data.Add("game_guid", GameManager.GameInstance);
            AddObjectUpdateToData(data, GameManager.ObjectStatus);
            AddStatusUpdateToData(data, GameManager.Status);
            if (GameManager.Page >= 0)
            {
                data.Add("game_page", GameManager.Page);
            }
            else
            {
                data.Add("game_page", 0);
            }
            return new WebResponse(data, false);
        }

        /// <summary>
        /// Adds the rendered registration page and the name mode and version fields to a reply. The
        /// page is rendered again only when no page is cached or GameManager.NameVersion has moved,
        /// so joins between name changes reuse one rendering.
        /// </summary>
        private static void AddNameToData(JsonModel data)
        {
            lock (nameCacheLock)
            {
                if (nameCachePage == null || GameManager.NameVersion != nameCacheVersion)
                {
                    string teacher = GameManager.Teacher;
                    // A null teacher is shown as the localised unknown-teacher text.
                    if (teacher == null)
                        teacher = Resources.WebgameTeacherUnknown;
                    RegistrationViewModel model = new RegistrationViewModel() { Code = GameManager.Password, Teacher = teacher, Identities = GameManager.NameList };
                    // Only the Anon, Text and Pick modes select a view. Any other mode leaves
                    // nameCachePage as it was, while the version fields below are still updated.
                    switch ((NameModeEnum)GameManager.NameMode)
                    {
                        case NameModeEnum.Anon:
                            nameCachePage = GetRazorPage("Registration.AnonName.cshtml", model, false);
                            break;
                        case NameModeEnum.Text:
                            nameCachePage = GetRazorPage("Registration.TextName.cshtml", model, false);
                            break;
                        case NameModeEnum.Pick:
                            nameCachePage = GetRazorPage("Registration.PickName.cshtml", model, false);
                            break;
                    }
                    nameCachePassword = GameManager.Password;
                    nameCacheTeacher = GameManager.Teacher;
                    nameCacheList = GameManager.NameList;
                    nameCacheMode = GameManager.NameMode;
                    nameCacheVersion = GameManager.NameVersion;
                }
            }

            // session_regversion and session_actualregversion both carry the current name version.
            data.Add("session_registration", nameCachePage);
            data.Add("session_requested", GameManager.NameMode);
            data.Add("session_regversion", GameManager.NameVersion);
            data.Add("session_actualregversion", GameManager.NameVersion);
        }

        /// <summary>
        /// Encodes object statuses as comma-separated key:value pairs with the enum's integer
        /// value; for example {3: status 1, 7: status 2} gives "3:1,7:2". An empty dictionary gives
        /// "".
        /// </summary>
        private static void AddObjectUpdateToData(JsonModel data, Dictionary<int, ObjectStatusEnum> objectStatus)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            // The dictionary is locked while it is enumerated, so writers that change it under the
            // same lock cannot alter it mid-loop.
            lock (objectStatus)
            {
                foreach (KeyValuePair<int, ObjectStatusEnum> kvp in objectStatus)
                {
                    if (!first)
                        sb.Append(",");
                    sb.Append(kvp.Key.ToString());
                    sb.Append(":");
                    sb.Append(((int)kvp.Value).ToString());
                    first = false;
                }
            }
            data.Add("game_object", sb.ToString());
        }

        /// <summary>
        /// Maps a status to the game_message text and game_state sent to the client. Null and
        /// Resume unlock the client; the finishing, pause, stop and ranking statuses lock it. The
        /// buzz and lead statuses set only a message and leave the state unchanged, and Quit sets
        /// only the state.
        /// </summary>
        private static void AddStatusUpdateToData(JsonModel data, GameStatusEnum? status)
        {
            switch (status)
            {
                case null:
                case GameStatusEnum.Resume:
                    data.Add("game_message", String.Empty);
                    data.Add("game_state", "unlock");
                    break;
                case GameStatusEnum.Success:
                    data.Add("game_message", Resources.WebgameInstructionComplete);
                    data.Add("game_state", "lock");
                    break;
                case GameStatusEnum.TimeOut:
                    data.Add("game_message", Resources.WebgameInstructionOver);
                    data.Add("game_state", "lock");
                    break;
                case GameStatusEnum.Failure:
                    data.Add("game_message", Resources.WebgameInstructionOver);
                    data.Add("game_state", "lock");
                    break;
                case GameStatusEnum.Neutral:
                    data.Add("game_message", Resources.WebgameInstructionTimeOut);
                    data.Add("game_state", "lock");
                    break;
                case GameStatusEnum.Pause:
                    data.Add("game_message", Resources.WebgameInstructionPaused);
                    data.Add("game_state", "lock");
                    break;
                case GameStatusEnum.Stopped:
                    data.Add("game_message", Resources.WebgameInstructionPollingStopped);
                    data.Add("game_state", "lock");
                    break;
                case GameStatusEnum.BuzzLate:
                    data.Add("game_message", Resources.WebgameInstructionBuzzLate);
                    break;
                case GameStatusEnum.BuzzFirst:
                    data.Add("game_message", Resources.WebgameInstructionBuzzFirst);
                    break;
                case GameStatusEnum.BuzzWrong:
                    data.Add("game_message", Resources.WebgameInstructionBuzzWrong);
                    break;
                case GameStatusEnum.InTheLead:
                    data.Add("game_message", Resources.WebgameInstructionInTheLead);
                    break;
                case GameStatusEnum.LostTheLead:
                    data.Add("game_message", Resources.WebgameInstructionLostTheLead);
                    break;
                case GameStatusEnum.RestartAll:
                    data.Add("game_message", String.Empty);
                    data.Add("game_state", "restartall");
                    break;
                case GameStatusEnum.RestartPage:
                    data.Add("game_message", String.Empty);
                    data.Add("game_state", "restartpage");
                    break;
                case GameStatusEnum.Quit:
                    data.Add("game_state", "quit");
                    break;
                default:
                    // Values from 101 to 199 are ranks counted from 0. For example 103 gives rank
                    // 2, which FormatAsRank formats before it goes into the localised ranking
                    // message, and the client is locked. Any other unlisted value throws
                    // NotImplementedException.
                    int statusValue = (int)status.Value;
                    if (statusValue >= 101 && statusValue <= 199)
                    {
                        int rank = statusValue - 101;
                        data.Add("game_message", String.Format(Resources.WebgameInstructionRanking, rank.FormatAsRank()));
                        data.Add("game_state", "lock");
                        break;
                    }
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Renders each page of the game view into game_page0, game_page1 and so on; a model with 3
        /// pages gives three keys. Each page is rendered by setting model.Page and rendering the
        /// view again, so after the loop model.Page equals model.Pages.
        /// </summary>
        public static void AddWebgameModelToData(JsonModel data, WebgameViewModel model)
        {
            string item;

            if (model.Pages > 1)
            {
                model.Page = 0;
                while (model.Page < model.Pages)
                {
                    // The model is cast to its runtime type so that the view receives the concrete
                    // view model; any other model type throws NotImplementedException.
                    if (model is TapViewModel)
                    {
                        item = GetRazorPage("Games." + model.PageView + ".cshtml", (TapViewModel)model, false);
                    }
                    else if (model is SketchViewModel)
                    {
                        item = GetRazorPage("Games." + model.PageView + ".cshtml", (SketchViewModel)model, false);
                    }
                    else if (model is TextViewModel)
                    {
                        item = GetRazorPage("Games." + model.PageView + ".cshtml", (TextViewModel)model, false);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }

                    // When the model has toolbar buttons, the toolbar markup is added to the end
                    // of every page.
                    if (model.ToolbarButtons != null)
                    {
                        item += GetRazorPage("Toolbars._ToolbarWrapper.cshtml", model, false);
                    }

                    data.Add("game_page" + model.Page, item);
                    model.Page++;
                }
            }
            else
            {
                // A model with one page, or with none, is rendered once as page 0.
                model.Page = 0;

                if (model is TapViewModel)
                {
                    item = GetRazorPage("Games." + model.PageView + ".cshtml", (TapViewModel)model, false);
                }
                else if (model is SketchViewModel)
                {
                    item = GetRazorPage("Games." + model.PageView + ".cshtml", (SketchViewModel)model, false);
                }
                else if (model is TextViewModel)
                {
                    item = GetRazorPage("Games." + model.PageView + ".cshtml", (TextViewModel)model, false);
                }
                else
                {
                    throw new NotImplementedException();
                }

                if (model.ToolbarButtons != null)
                {
                    item += GetRazorPage("Toolbars._ToolbarWrapper.cshtml", model, false);
                }

                data.Add("game_page0", item);
            }
        }

        /// <summary>
        /// Adds the review template only for models that name a review view; otherwise the reply
        /// has no session_reviewtemplate.
        /// </summary>
        public static void AddReviewTemplateToData(JsonModel data, WebgameViewModel model)
        {
            if (model.ReviewView != null)
            {
                string item = GetRazorPage("Reviews." + model.ReviewView + ".cshtml", model, false);
                data.Add("session_reviewtemplate", item);
            }
        }

        /// <summary>
        /// Passes the submitted fields to GameManager.Submit, returning OK once the session matches
        /// whatever Submit does with them. The submit guid is passed on unchanged.
        /// </summary>
        private static WebResponse OnSubmit(int session, int player, Guid game, int page, String submitGuid, String[] fields)
        {
            if (session != GameManager.SessionId)
                return WebResponse.Gone;
            
            GameManager.Submit(player, page, submitGuid, fields);
            return WebResponse.OK;
        }

        /// <summary>
        /// Collects name0, name1 and so on until the first missing index. For example field0=a,
        /// field1=b, field3=c gives [a, b], because field2 is absent.
        /// </summary>
        private static string[] GetGetArray(NameValueCollection get, String name)
        {
            List<String> list = new List<string>();
            int index = 0;
            while (true)
            {
                String fieldkey = name + (index++).ToString();
                String fieldValue = get[fieldkey];
                if(fieldValue == null)
                    break;
                list.Add(fieldValue);
            }
            return list.ToArray();
        }

        #region resources

        private class StaticResource
        {
            public StaticResource(String ext, String ct)
            {
                Extension = ext;
                ContentType = ct;
            }

            public String Extension { get; set; }
            public String ContentType { get; set; }
        }
        
        /// <summary>
        /// Turns a request path into a manifest resource name; for example "fonts/x.woff" becomes
        /// the base prefix plus "fonts.x.woff". Returns null when no resource has that name.
        /// </summary>
        private static Stream GetResource(String path)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = resourcesBasePath + path.Replace('/', '.');
            return assembly.GetManifestResourceStream(resourceName);
        }

        /// <summary>
        /// Holds the text of the template most recently read by GetRazorPage.
        /// </summary>
        public static String RazorDebugData { get; private set; }

        private static Dictionary<String, String> pageCache = new Dictionary<string,string>();
        private static Object razorLock = new Object();
        /// <summary>
        /// Reads an embedded Razor view from the Views folder and renders it with the model. Every
        /// call in this class passes false for isCached, so each call renders the view again. A
        /// missing view gives a null stream, and the StreamReader constructor then throws
        /// ArgumentNullException.
        /// </summary>
        private static String GetRazorPage<T>(String page, T model, Boolean isCached)
        {
            if (isCached)
            {
                lock (pageCache)
                {
                    String pageInCache;
                    if (pageCache.TryGetValue(page, out pageInCache))
                        return pageInCache;
                }
            }

            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = "MILATOR.Response.Webgame.Device.Offline.Resources.Views." + page;
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    String text = reader.ReadToEnd();
                    RazorDebugData = text;
                    // Razor.Parse runs under a single lock, so only one template is rendered at a
                    // time across all requests.
                    lock (razorLock)
                        text = Razor.Parse(text, model, null);
                    if (isCached)
                    {
                        lock (pageCache)
                        {
                            pageCache[page] = text;
                        }
                        return text;
                    }
                    else
                    {
                        return text;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the raw embedded file from the Views folder, or null when no resource has that
        /// name.
        /// </summary>
        private static Stream GetStaticPage(String page)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            String resourceName = "MILATOR.Response.Webgame.Device.Offline.Resources.Views." + page;
            return assembly.GetManifestResourceStream(resourceName);
        }

        #endregion
        #region extensions
        
        /// <summary>
        /// Returns the text after the last dot, or an empty string when there is none;
        /// "css/site.min.css" gives "css". A dot only in a folder name, as in "a.b/c", gives "b/c",
        /// which matches no static type.
        /// </summary>
        private static string GetPathExtension(String path)
        {
            int index = path.LastIndexOf('.');
            if (index == -1)
                return String.Empty;
            return path.Substring(index + 1);
        }

        #endregion

        /// <summary>
        /// Holds rendered game payloads keyed by game instance Guid, filled by OnRequestGame and
        /// PrecacheStaticGame; every access locks the dictionary.
        /// </summary>
        static Dictionary<string, WebResponse> responseCache = new Dictionary<string, WebResponse>();

        /// <summary>
        /// Renders and stores a game's payload ahead of the first request, using the same key and
        /// builder as OnRequestGame. An instance that is already cached is left as it is.
        /// </summary>
        public static void PrecacheStaticGame(Guid gameInstance, int webgameId, OptionValue[] options)
        {
            String cacheKey = gameInstance.ToString();
            WebResponse cacheResponse = GetCachedResponse(cacheKey);
            if (cacheResponse == null)
            {
                cacheResponse = GetStaticGameResponse(gameInstance, webgameId, options);
                SetCachedResponse(cacheKey, cacheResponse);
            }
        }

        private static WebResponse GetCachedResponse(String cacheKey)
        {
            lock (responseCache)
            {
                WebResponse cacheResponse;
                if (responseCache.TryGetValue(cacheKey, out cacheResponse))
                {
                    return cacheResponse;
                }
            }
            return null;
        }

        private static void SetCachedResponse(String cacheKey, WebResponse response)
        {
            lock (responseCache)
            {
                responseCache[cacheKey] = response;
            }
        }
    }
}
