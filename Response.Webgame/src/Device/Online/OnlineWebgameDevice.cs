using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Cache;
using System.Threading;
using System.Security;
using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Services;
using MILATOR.Wordwall.Toolbox.Threading;
using MILATOR.Wordwall.View.Toolbox.Threading;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Response.Webgame.Interface.Sketch;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.InteropServices;

namespace MILATOR.Response.Webgame.Device.Online
{
    /// <summary>
    /// Implementation class that handles connection with the Webgame Server asynchronously.
    /// </summary>
    public class OnlineWebgameDevice : IWebgameDevice
    {
        /// <summary>
        /// Generated once per process and sent with every session open, so all devices in one run
        /// share the same instance identifier.
        /// </summary>
        private static Guid appInstance = Guid.NewGuid();
        /// <summary>
        /// Seconds allowed for ordinary commands and session open or close.
        /// </summary>
        private const int standardTimeout = 20;
        /// <summary>
        /// Seconds passed to the server with each update poll as its delay argument.
        /// </summary>
        private const int updateDelay = 6;
        /// <summary>
        /// Seconds allowed for an update poll before the call fails and the poll returns null.
        /// </summary>
        private const int updateTimeout = 10;
        private const string spoofUserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; WOW64; Trident/4.0)";

        /// <summary>
        /// Hosted url of current session.
        /// </summary>
        private string url;

        /// <summary>
        /// Session identifier of client's connection.
        /// </summary>
        private int sessionId;

        /// <summary>
        /// Last submission retrieved, used for update synchronization.
        /// </summary>
        private int lastSubmissionId;

        /// <summary>
        /// Last player update retrieved, used for update synchronization.
        /// </summary>
        private int lastPlayerUpdateId;

        /// <summary>
        /// Worker thread handling update requests.
        /// </summary>
        private ThreadManager workerThread;

        /// <summary>
        /// Make sure that worker thread is stopped upon destruction.
        /// </summary>
        public void Dispose()
        {
            // Stops the polling thread and closes the session; does nothing if no session is open.
            OnWebgameDeviceCommandSessionClose();
        }

        /// <summary>
        /// Contains known connection error messages, if any.
        /// </summary>
        private StringBuilder errorLog = new StringBuilder();

        /// <summary>
        /// Gets the error log, or null if none.
        /// </summary>
        public string ErrorLog
        {
            get
            {
                string log = errorLog.ToString();
                // An empty or whitespace-only log reports as null, so callers can test for null to
                // know whether any error was recorded.
                return String.IsNullOrWhiteSpace(log) ? null : log;
            }
        }

        private void AddToErrorLog(string tag, object e)
        {
            // The header is written only before the first entry, so it holds the url current at
            // that first error, which may be null if the session never opened.
            if (errorLog.Length == 0)
            {
                errorLog.AppendLine("ERROR LOG FOR ONLINE WEBGAME DEVICE [" + url + "]");
                errorLog.AppendLine();
            }

            errorLog.AppendLine("---[" + tag + "]---");
            errorLog.AppendLine(e.ToString());
            errorLog.AppendLine("---------------------------------------------");
        }

        /// <summary>
        /// Webgame interface property, used to receive events.
        /// </summary>
        public IWebgameInterface Interface { private get; set; }

        /// <summary>
        /// Invokes event PlayerUpdates.
        /// </summary>
        private void InvokeWebgameDeviceEventPlayerUpdates(PlayerUpdate[] playerUpdates)
        {
            if (this.Interface != null)
                this.Interface.OnWebgameDeviceEventPlayerUpdates(playerUpdates);
        }

        /// <summary>
        /// Invokes event Submissions.
        /// </summary>
        private void InvokeWebgameDeviceEventSubmissions(Submission[] submissions)
        {
            if (this.Interface != null)
                this.Interface.OnWebgameDeviceEventSubmissions(submissions);
        }

        private void InvokeWebgameDeviceEventError(bool isConnected)
        {
            if (this.Interface != null)
                this.Interface.OnWebgameDeviceEventError(isConnected);
        }

        /// <summary>
        /// Null until the first poll completes; used so the error event fires only when the
        /// connection state changes, not on every poll.
        /// </summary>
        private bool? isConnectionOk;

        /// <summary>
        /// Invokes command NameMode, defining how and if participants will attempt to join the game.
        /// </summary>
        /// <param name="nameMode">Mode of join requests.</param>
        /// <param name="nameList">Optional list of provided names.</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandNameMode(NameModeEnum nameMode, string nameList)
        {
            // Every command except session open returns false without contacting the server while
            // no session is open.
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    // The same timeout is set on both the binding and the channel so a slow server
                    // cannot hold the caller past standardTimeout seconds.
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    // Must run inside the OperationContextScope, because ModifyHeaders writes to
                    // OperationContext.Current.
                    ModifyHeaders();

                    return client.RequestSessionName(sessionId, (int)nameMode, nameList);
                }
            }
            catch(Exception ex)
            {
                // Any failed command marks the connection bad; the next successful poll then
                // raises the reconnected error event.
                isConnectionOk = false;
                AddToErrorLog("NameMode", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GamePreload, sending game modifiers but not starting the game.
        /// </summary>
        /// <param name="gameInstance">Instance of the game.</param>
        /// <param name="webgameId">Identifier of game to preload.</param>
        /// <param name="options">Modifiers for selecting game behavior (needs to be agreed with host).</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGamePreload(Guid gameInstance, int webgameId, OptionValue[] options)
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    return client.RequestGamePreload(sessionId, gameInstance, webgameId, options);
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GamePreload", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GameStart, sending game modifiers and starting the game, the host will call back when ready by InterfaceGameStart.
        /// </summary>
        /// <param name="gameInstance">Instance of the game.</param>
        /// <param name="webgameId">Identifier of game to start.</param>
        /// <param name="options">Modifiers for selecting game behavior (needs to be agreed with host).</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGameStart(Guid gameInstance, int webgameId, OptionValue[] options)
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    return client.RequestGameStart(sessionId, gameInstance, webgameId, options);
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GameStart", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GamePage, sent by presentation mode changes.
        /// </summary>
        /// <param name="page">Page to display (0..n).</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGamePage(int page)
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    return client.RequestGamePage(sessionId, page);
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GamePage", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GameReview, sending final data.
        /// </summary>
        /// <param name="data">Named data to be sent (needs to be agreed with host).</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGameReview(PlayerOptionValue[] data)
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    return client.RequestGameReview(sessionId, data);
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GameReview", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GameStop.
        /// </summary>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGameStop()
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    return client.RequestGameStop(sessionId);
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GameStop", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GameStatus, host will call back by InterfaceGameStatus.
        /// </summary>
        /// <param name="status">The new game status.</param>
        /// <param name="player">Player who effected change, can be null.</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGameStatus(GameStatusEnum status, WebgamePlayer player)
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    // A null player is sent as chip id 0.
                    return client.RequestGameStatus(sessionId, player == null ? 0 : player.ChipId, status);
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GameStatus", ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes command GameObjectStatus, host will call back by InterfaceObjectStatus.
        /// </summary>
        /// <param name="status">The new object status.</param>
        /// <returns>True if the command execution succeeded.</returns>
        public bool OnWebgameDeviceCommandGameObjectStatus(int index, ObjectStatusEnum status)
        {
            if (sessionId == 0)
                return false;
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    return client.RequestGameObjectStatus(sessionId, index, status);
                }
            }
            catch (Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("GameObjectStatus", ex);
                return false;
            }
        }

        /// <summary>
        /// Makes request to open a session.
        /// </summary>
        /// <param name="userId">Identifier of the user, if known.</param>
        /// <param name="teacher">Name of the Teacher.</param>
        /// <returns></returns>
        public bool OnWebgameDeviceCommandSessionOpen(int userId, string teacher)
        {
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    // The session id and url are replaced only when the server answers; a thrown
                    // call leaves the previous values untouched.
                    SessionHostInfo sessionInfo = client.RequestSessionOpen(appInstance, userId, teacher);
                    if (sessionInfo == null)
                    {
                        sessionId = 0;
                        return false;
                    }
                    else
                    {
                        // A server-reported error is logged, but the session is still treated as
                        // open if a non-zero id came back.
                        if (sessionInfo.Error != null)
                            AddToErrorLog("SessionOpenError", sessionInfo.Error);
                        sessionId = sessionInfo.SessionId;
                        url = sessionInfo.Url;
                    }

                    // A session id of 0 means no session, which is the same value every other
                    // command checks before doing anything.
                    bool ok = (sessionId != 0);
                    if (ok)
                        StartRequestingUpdates();
                    return ok;
                }
            }
            catch (Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("SessionOpen", ex);
                return false;
            }
        }

        /// <summary>
        /// Makes request to close the existing session.
        /// </summary>
        public void OnWebgameDeviceCommandSessionClose()
        {
            if (sessionId == 0)
                return;
            try
            {
                // The poll thread is stopped before the close request, so no update poll runs
                // against a session that is being closed.
                StopRequestingUpdates();

                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, standardTimeout);
                    ModifyHeaders();

                    client.RequestSessionClose(sessionId);
                    // Reset only after the close request returns; if it throws, the id is kept and
                    // a later close or Dispose tries again.
                    sessionId = 0;
                }
            }
            catch(Exception ex)
            {
                isConnectionOk = false;
                AddToErrorLog("SessionClose", ex);
            }
        }

        /// <summary>
        /// Gets the remote URL that this game is loaded from.
        /// </summary>
        public string Url
        {
            get
            {
                return url;
            }
        }

        /// <summary>
        /// Starts the update thread.
        /// </summary>
        private bool StartRequestingUpdates()
        {
            if (sessionId == 0)
                return false;

            // Any earlier poll thread is stopped first so two pollers never share the last-id
            // counters.
            if (workerThread != null)
                workerThread.Stop();

            workerThread = new ThreadManager(ThreadEnum.SingleWorker, 0, int.MaxValue, ThreadProtectionEnum.Application);
            workerThread.Execute += (s, e) =>
                {
                    WebgameHostUpdate update = RequestGameUpdate();
                    if (update != null)
                    {
                        // Reports connected on the first success, or when recovering from a
                        // failure.
                        if (isConnectionOk == null || !isConnectionOk.Value)
                            InvokeWebgameDeviceEventError(true);

                        isConnectionOk = true;

                        if (update.PlayerUpdates != null && update.PlayerUpdates.Length > 0)
                        {
                            // The ids are advanced before raising the event, so the next poll asks
                            // only for items after this batch even if a handler throws.
                            UpdateLastPlayerUpdateId(update.PlayerUpdates);
                            InvokeWebgameDeviceEventPlayerUpdates(update.PlayerUpdates);
                        }

                        if (update.Submissions != null && update.Submissions.Length > 0)
                        {
                            UpdateLastSubmissionId(update.Submissions);
                            InvokeWebgameDeviceEventSubmissions(update.Submissions);
                        }
                    }
                    else
                    {
                        // Reports disconnected on the first failure, or when a working connection
                        // drops; repeated failures raise no further events.
                        if (isConnectionOk == null || isConnectionOk.Value)
                            InvokeWebgameDeviceEventError(false);

                        isConnectionOk = false;

                        // Waits one second after a failed poll so a down server is not retried in
                        // a tight loop.
                        Thread.Sleep(1000);
                    }
                };
            workerThread.Start(ThreadPriority.Normal);
            return true;
        }

        /// <summary>
        /// Stops the update thread.
        /// </summary>
        private void StopRequestingUpdates()
        {
            if (workerThread != null)
            {
                workerThread.Stop();
                workerThread = null;
            }
        }

        /// <summary>
        /// Uses last submission to track retrievals of future events.
        /// </summary>
        private void UpdateLastSubmissionId(Submission[] submissions)
        {
            if (submissions == null || submissions.Length == 0)
                return; 

            // Takes the last element's id, which relies on the server returning submissions in
            // ascending id order.
            lastSubmissionId = submissions[submissions.Length - 1].SubmissionId;
        }

        /// <summary>
        /// Uses last player update to track retrievals of future events.
        /// </summary>
        private void UpdateLastPlayerUpdateId(PlayerUpdate[] playerUpdates)
        {
            if (playerUpdates == null || playerUpdates.Length == 0)
                return;

            // Takes the last element's id, which relies on the server returning updates in
            // ascending id order.
            lastPlayerUpdateId = playerUpdates[playerUpdates.Length - 1].PlayerUpdateId;
        }

        /// <summary>
        /// Makes a call to update service to get any new player and submission events.
        /// </summary>
        private WebgameHostUpdate RequestGameUpdate()
        {
            try
            {
                using (WebgameClient client = new WebgameClient())
                using (OperationContextScope scope = new OperationContextScope(client.InnerChannel))
                {
                    client.Endpoint.Binding.SendTimeout = client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, updateTimeout);
                    ModifyHeaders();

                    // Sends the last ids seen so the server returns only newer items; both start
                    // at 0 for a new device instance.
                    return client.RequestGameUpdate(sessionId, updateDelay, lastSubmissionId, lastPlayerUpdateId);
                }
            }
            catch (Exception)
            {
                // Any failure, including a timeout, is reported as null, which the poll loop
                // treats as a disconnect. Nothing is logged here.
                return null;
            }
        }

        private static void ModifyHeaders()
        {
            // Sets the user agent header on the outgoing HTTP request of the current operation
            // context.
            HttpRequestMessageProperty property = new HttpRequestMessageProperty();
            property.Headers[HttpRequestHeader.UserAgent] = spoofUserAgent;
            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = property;
        }

        public static void ModifyHeaders(WebClient client)
        {
            client.Headers.Add(HttpRequestHeader.UserAgent, spoofUserAgent);
        }

        public static void ModifyHeaders(WebRequest request)
        {
            HttpWebRequest webRequest = request as HttpWebRequest;
            if (webRequest != null)
                webRequest.UserAgent = spoofUserAgent;
        }

        private static string GetBasicAuthorizationToken(string userName, string password)
        {
            // Builds an HTTP Basic header value: "Basic " followed by the Base64 of
            // "user:password" encoded as ASCII.
            return @"Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(userName + ":" + password));
        }
    }
}
