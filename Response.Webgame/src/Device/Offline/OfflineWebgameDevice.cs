/*
 * Runs a local web server for the offline game. On session open it scans the IPv4 adapters, ranks
 * them to pick an address for Url, announces each address by UDP broadcast from a background
 * worker, and listens for TCP on port 80 and on a second fixed port. Each accepted connection is
 * served in its own callback, which passes every parsed request to RequestManager and writes the
 * response back. Game commands go to GameManager only while listening. Failures are recorded in an
 * error log and reported as false or as error flags rather than thrown. Start, stop and rescan
 * share one lock so they cannot interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Text;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public class OfflineWebgameDevice : MILATOR.Response.Webgame.Device.IWebgameDevice
    {
        /// <summary>
        /// Number of 50 ms idle polls before a connection is closed, about 15 seconds.
        /// </summary>
        private const int listenerTimeout = 300;
        /// <summary>
        /// Maximum connections served at once per listener before it stops accepting.
        /// </summary>
        private const int concurrentClientLimit = 256;

        private const int wordwallPort = 26057;
        private const string loopBackAddress = "127.0.0.1";

        private static Guid appInstance = Guid.NewGuid();

        private MILATOR.Response.Webgame.Interface.IWebgameInterface iface;
        private TcpInfo defaultPortTcpInfo = null;
        private TcpInfo wordwallPortTcpInfo = null;

        private UdpClient udpBroadcaster = null;
        private Wordwall.View.Toolbox.Threading.ThreadManager udpThreadManager = null;
        private List<UdpInfo> udpInfos = null;

        /// <summary>
        /// True once at least one TCP listener has started; commands are refused while it is false.
        /// </summary>
        private bool isListening = false;

        private StringBuilder errorLog = new StringBuilder();
        /// <summary>
        /// Serializes StartListeners, StopListeners and RescanForNetworks, all of which replace the
        /// shared network and listener state.
        /// </summary>
        private object listenerLock = new object();
        /// <summary>
        /// -1 means no network is selected.
        /// </summary>
        private int networkIndex = -1;

        public OfflineWebgameDevice(int localeId)
        {
            // Networks is still null here, so the setter resolves this to -1 and clears NetworkId.
            NetworkIndex = -1; // auto-balance
            UseDefaultPort = true;
            UseCustomPort = true;
            CustomPort = wordwallPort;
            // Every connection and worker thread looks this id up, so an id the runtime does not know
            // is replaced by the invariant culture's once, here.
            RequestManager.LocaleId = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures).Any(c => c.LCID == localeId) ? localeId : System.Globalization.CultureInfo.InvariantCulture.LCID;
        }
        /// <summary>
        /// Closes the session; does nothing when the listeners never started.
        /// </summary>
        public void Dispose()
        {
            OnWebgameDeviceCommandSessionClose();
        }

        /// <summary>
        /// Null rather than an empty string when nothing has been logged.
        /// </summary>
        public string ErrorLog
        {
            get
            {
                string log = errorLog.ToString();
                return string.IsNullOrWhiteSpace(log) ? null : log;
            }
        }
        private void AddToErrorLog(string tag, object e)
        {
            // The heading is written once, before the first entry.
            if (errorLog.Length == 0)
            {
                errorLog.AppendLine("ERROR LOG FOR OFFLINE WEBGAME DEVICE");
                errorLog.AppendLine();
            }
            errorLog.AppendLine("---[" + tag + "]---");
            errorLog.AppendLine(e.ToString());
            errorLog.AppendLine("---------------------------------------------");
        }
        public MILATOR.Response.Webgame.Interface.IWebgameInterface Interface
        {
            private get { return iface; }
            // GameManager receives the same interface, so game-side code can raise events through
            // it.
            set
            {
                iface = value;
                GameManager.Interface = value;
            }
        }
        private void InvokeWebgameDeviceEventPlayerUpdates(MILATOR.Webgames.Shared.PlayerUpdate[] playerUpdates)
        {
            if (Interface != null) { Interface.OnWebgameDeviceEventPlayerUpdates(playerUpdates); }
        }
        private void InvokeWebgameDeviceEventSubmissions(MILATOR.Webgames.Shared.Submission[] submissions)
        {
            if (Interface != null) { Interface.OnWebgameDeviceEventSubmissions(submissions); }
        }
        private void InvokeWebgameDeviceEventError(bool isConnected)
        {
            if (Interface != null) { Interface.OnWebgameDeviceEventError(isConnected); }
        }
        public bool OnWebgameDeviceCommandNameMode(MILATOR.Webgames.Shared.NameModeEnum nameMode, string nameList)
        {
            // This command, like the other game commands below, returns false until the listeners
            // are up. Any exception from GameManager is logged under the command's tag and
            // reported as false, not rethrown.
            if (!isListening) { return false; }
            try
            {
                GameManager.SetNameMode((int)nameMode, nameList);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("NameMode", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGamePreload(Guid gameInstance, int webgameId, MILATOR.Webgames.Shared.OptionValue[] options)
        {
            if (!isListening) { return false; }
            try
            {
                GameManager.Preload(gameInstance, webgameId, options);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GamePreload", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGameStart(Guid gameInstance, int webgameId, MILATOR.Webgames.Shared.OptionValue[] options)
        {
            if (!isListening) { return false; }
            try
            {
                GameManager.StartGame(gameInstance, webgameId, options);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GameStart", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGamePage(int page)
        {
            if (!isListening) { return false; }
            try
            {
                GameManager.SetPage(page);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GamePage", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGameReview(MILATOR.Webgames.Shared.PlayerOptionValue[] data)
        {
            if (!isListening) { return false; }
            try
            {
                GameManager.SetReview(data);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GameReview", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGameStop()
        {
            if (!isListening) { return false; }
            try
            {
                GameManager.StopGame();
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GameStop", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGameStatus(MILATOR.Webgames.Shared.GameStatusEnum status, Game.WebgamePlayer player)
        {
            if (!isListening) { return false; }
            try
            {
                // A null player is passed on as chip id 0.
                GameManager.SetStatus(player == null ? 0 : player.ChipId, status);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GameStatus", e);
                return false;
            }
        }
        public bool OnWebgameDeviceCommandGameObjectStatus(int index, MILATOR.Webgames.Shared.ObjectStatusEnum status)
        {
            if (!isListening) { return false; }
            try
            {
                GameManager.SetObjectStatus(index, status);
                return true;
            }
            catch (Exception e)
            {
                AddToErrorLog("GameObjectStatus", e);
                return false;
            }
        }
        /// <summary>
        /// Not guarded by isListening, so it can reopen a running session. The teacher is set
        /// before StartListeners because StartListeners reads GameManager.Teacher for the UDP
        /// announcements and only falls back to Url when it is null. Stopping first releases the
        /// ports before they are bound again.
        /// </summary>
        public bool OnWebgameDeviceCommandSessionOpen(int userId, string teacher)
        {
            try
            {
                GameManager.Initialize();
                GameManager.SetTeacher(teacher);
                StopListeners();
                return StartListeners();
            }
            catch (Exception e)
            {
                AddToErrorLog("SessionOpen", e);
                return false;
            }
        }
        public void OnWebgameDeviceCommandSessionClose()
        {
            if (!isListening) { return; }
            try
            {
                GameManager.Destroy();
                // The listeners stay up for half a second after Destroy, so connections still
                // being served can finish writing.
                Thread.Sleep(500);
                StopListeners();
            }
            catch (Exception ex)
            {
                AddToErrorLog("SessionClose", ex);
            }
        }

        /// <summary>
        /// A bare IP address when port 80 serves; otherwise it carries a ":port" suffix.
        /// </summary>
        public string Url { get; private set; }
        public bool IsCustomPortError { get; private set; }
        public bool IsDefaultPortError { get; private set; }
        public bool UseDefaultPort { get; set; }
        public bool UseCustomPort { get; private set; }
        public int CustomPort { get; private set; }

        public List<Network> Networks { get; set; }
        public int NetworkIndex
        {
            get { return networkIndex; }
            // An index past the end wraps to 0 through a recursive call, e.g. 5 with three
            // networks selects network 0. NetworkId and Url are then taken from the chosen entry.
            set
            {
                networkIndex = value;
                if (Networks == null || Networks.Count == 0)
                {
                    networkIndex = -1;
                    NetworkId = null;
                    return;
                }
                if (networkIndex >= Networks.Count)
                {
                    NetworkIndex = 0;
                }
                NetworkId = Networks[networkIndex].DeviceId;
                Url = Networks[NetworkIndex].IpAddress;
            }
        }
        public string NetworkId { get; set; }

        private void ScanForNetworks()
        {
            Url = null;
            Networks = new List<Network>();
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in interfaces)
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                foreach (UnicastIPAddressInformation info in properties.UnicastAddresses)
                {
                    if (info == null || info.Address == null)
                    {
                        continue;
                    }
                    if (info.Address.AddressFamily != AddressFamily.InterNetwork)
                    {
                        continue;
                    }
                    // A missing mask is treated as 255.255.255.0.
                    byte[] mask = info.IPv4Mask == null ? new byte[] { 255, 255, 255, 0 } : info.IPv4Mask.GetAddressBytes();
                    byte[] ip = info.Address.GetAddressBytes();
                    byte[] bits = NetworkHelper.ApplyMask(ip, mask);
                    // Addresses or masks that are not exactly four bytes are skipped.
                    if (ip == null || ip.Length != 4 || mask == null || mask.Length != 4)
                    {
                        continue;
                    }
                    string ipText = NetworkHelper.ConvertBytesToString(ip);
                    string maskText = NetworkHelper.ConvertBytesToString(mask);
                    string bitsText = NetworkHelper.ConvertBytesToString(bits);

                    long rankScore = 0;

                    bool isLoopback = ipText == loopBackAddress;
                    bool isVirtual = adapter.Description != null && adapter.Description.ToLower().Contains("virtual");
                    bool isLan = ip[0] == 192 && ip[1] == 168;
                    bool isDisconnected = adapter.OperationalStatus != OperationalStatus.Up;

                    if (isLoopback)
                    {
                        rankScore -= 10000;
                    }
                    if (isDisconnected)
                    {
                        rankScore -= 1000;
                    }
                    if (isLan)
                    {
                        rankScore += 1;
                    }
                    if (!isVirtual)
                    {
                        rankScore += 10;
                    }

                    byte[] broadcast = new byte[4];
                    for (int i = 0; i < 4; i++)
                    {
                        byte b = mask[i];
                        byte inverse = (byte)(~b & 255);
                        byte address = ip[i];
                        broadcast[i] = (byte)((address & b) | inverse);
                    }

                    if (rankScore >= 0)
                    {
                        Networks.Add(new Network()
                        {
                            IpAddress = ipText,
                            Description = string.Format("{0}\r\nAddress: {1}   [{2}/{3}]", adapter.Description, ipText, bitsText, maskText, adapter.OperationalStatus),
                            DeviceId = adapter.Id,
                            NetworkPrefix = bitsText,
                            RankScore = rankScore,
                            Broadcast = broadcast,
                        });
                    }
                }
            }
            // Sorts by score, highest first; List.Sort is not stable, so entries with equal scores
            // may come out in any order.
            Networks.Sort((Network s1, Network s2) => s2.RankScore.CompareTo(s1.RankScore));

            // restore correct index
            int j = 0;
            // Re-selects the adapter chosen before the scan, wherever it now sits in the list; if
            // one adapter has several kept addresses, the last match wins.
            foreach (Network network in Networks)
            {
                if (NetworkId == network.DeviceId)
                {
                    NetworkIndex = j;
                }
                j++;
            }
            // With no match, the top-ranked network is chosen, or -1 when the list is empty.
            if (NetworkIndex < 0 || NetworkIndex >= Networks.Count)
            {
                NetworkIndex = Networks.Count == 0 ? -1 : 0; // auto-balance
            }
            if (NetworkIndex >= 0)
            {
                NetworkId = Networks[NetworkIndex].DeviceId;
                Url = Networks[NetworkIndex].IpAddress;
                // With port 80 off, a valid custom port other than 80 is added to Url.
                if (!UseDefaultPort)
                {
                    if (UseCustomPort && CustomPort > 0 && CustomPort <= 65535 && CustomPort != 80)
                    {
                        Url = Url + ":" + CustomPort.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Swallows every scan exception, and waits for any start or stop that holds the lock.
        /// </summary>
        public void RescanForNetworks()
        {
            // This may lag if servers are mid-load, but trying to pre-empt it may crash the UI.
            lock (listenerLock)
            {
                try
                {
                    ScanForNetworks();
                }
                catch (Exception)
                {
                }
            }
        }
        private bool StartListeners()
        {
            lock (listenerLock)
            {
                // Error flags are reset so they describe only this attempt.
                IsDefaultPortError = false;
                IsCustomPortError = false;
                try
                {
                    // A failed scan is logged and startup continues, so the TCP listeners still
                    // start.
                    ScanForNetworks();
                }
                catch (Exception e)
                {
                    AddToErrorLog("ScanForNetworks", e);
                }

                // Any failure in UDP setup is ignored, so missing announcements never block the
                // HTTP listeners.
                try
                {
                    udpBroadcaster = new UdpClient();
                    udpBroadcaster.EnableBroadcast = true;
                    udpInfos = new List<UdpInfo>();
                    foreach (Network network in Networks)
                    {
                        if (network.IpAddress == loopBackAddress)
                        {
                            continue;
                        }
                        string teacher = GameManager.Teacher;
                        string jsonText;
                        if (teacher == null)
                        {
                            jsonText = "{\"Server\":\"Wordwall\",\"Host\":\"" + network.IpAddress + ":" + wordwallPort + "\"}";
                        }
                        else
                        {
                            jsonText = "{\"Server\":\"Wordwall\",\"Host\":\"" + network.IpAddress + ":" + wordwallPort + "\",\"Name\":\"" + teacher + "\"}";
                        }
                        udpInfos.Add(new UdpInfo()
                        {
                            Text = jsonText,
                            Data = Encoding.ASCII.GetBytes(jsonText),
                            EndPoint = new IPEndPoint(new IPAddress(network.Broadcast), wordwallPort),
                        });

                        if (teacher == null)
                        {
                            jsonText = "{\"Server\":\"Wordwall\",\"Host\":\"" + network.IpAddress + ":80\"}";
                        }
                        else
                        {
                            jsonText = "{\"Server\":\"Wordwall\",\"Host\":\"" + network.IpAddress + ":80\",\"Name\":\"" + teacher + "\"}";
                        }
                        udpInfos.Add(new UdpInfo()
                        {
                            Text = jsonText,
                            Data = Encoding.ASCII.GetBytes(jsonText),
                            EndPoint = new IPEndPoint(new IPAddress(network.Broadcast), 80),
                        });
                    }
                    // The worker's Execute handler calls SendUdpBroadcast; StopListeners stops the
                    // worker before closing the client it sends on.
                    udpThreadManager = new Wordwall.View.Toolbox.Threading.ThreadManager(Wordwall.View.Toolbox.Threading.ThreadEnum.SingleWorker, 1000, int.MaxValue, Wordwall.Toolbox.Threading.ThreadProtectionEnum.Application);
                    udpThreadManager.Execute += (object s, Wordwall.View.Toolbox.Threading.ThreadEventArgs e) =>
                    {
                        SendUdpBroadcast();
                    };
                    udpThreadManager.Start(ThreadPriority.Normal);
                }
                catch (Exception)
                {
                }

                try
                {
                    // Listens on every interface with 10-second socket timeouts. The listener
                    // itself is the async state, so callbacks can find this TcpInfo, and Listening
                    // = 1 counts the one pending accept.
                    if (UseDefaultPort)
                    {
                        defaultPortTcpInfo = new TcpInfo()
                        {
                            Listener = new TcpListener(IPAddress.Any, 80),
                            Listening = 1,
                            Streaming = 0,
                            Port = 80,
                        };
                        defaultPortTcpInfo.Listener.Server.ReceiveTimeout = 10000;
                        defaultPortTcpInfo.Listener.Server.SendTimeout = 10000;
                        defaultPortTcpInfo.Listener.Start();
                        defaultPortTcpInfo.Listener.BeginAcceptTcpClient(new AsyncCallback(OnTcpListener), defaultPortTcpInfo.Listener);
                        // Set by either port, so one working listener is enough for the session to
                        // count as open.
                        isListening = true;
                    }
                }
                catch (Exception ex)
                {
                    AddToErrorLog("TCP:80 start error", ex);
                    IsDefaultPortError = true;
                }
                try
                {
                    if (UseCustomPort)
                    {
                        wordwallPortTcpInfo = new TcpInfo()
                        {
                            Listener = new TcpListener(IPAddress.Any, wordwallPort),
                            Listening = 1,
                            Streaming = 0,
                            Port = wordwallPort,
                        };
                        wordwallPortTcpInfo.Listener.Server.ReceiveTimeout = 10000;
                        wordwallPortTcpInfo.Listener.Server.SendTimeout = 10000;
                        wordwallPortTcpInfo.Listener.Start();
                        wordwallPortTcpInfo.Listener.BeginAcceptTcpClient(new AsyncCallback(OnTcpListener), wordwallPortTcpInfo.Listener);
                        isListening = true;
                    }
                }
                catch (Exception ex)
                {
                    AddToErrorLog("TCP:" + wordwallPort.ToString() + " start error", ex);
                    IsCustomPortError = true;
                }

                // When port 80 failed but the custom port works, Url gains the custom port; the
                // ":" check keeps a suffix from being added twice.
                if (IsDefaultPortError && !IsCustomPortError)
                {
                    if (UseCustomPort && UseDefaultPort)
                    {
                        if (Url != null)
                        {
                            if (!Url.Contains(":"))
                            {
                                Url = Url + ":" + CustomPort.ToString();
                            }
                        }
                    }
                }

                // Without a teacher name, the address is used as the name.
                if (GameManager.Teacher == null)
                {
                    if (!string.IsNullOrWhiteSpace(Url))
                    {
                        GameManager.SetTeacher(Url);
                    }
                }

                return isListening;
            }
        }
        /// <summary>
        /// Runs on the worker and sends every prepared datagram once per call. The field is read
        /// once into a local, so a concurrent StopListeners that clears it cannot cause a null
        /// access after the check. Locking the client matches the lock StopListeners takes before
        /// closing it, so a send and a close never overlap.
        /// </summary>
        private void SendUdpBroadcast()
        {
            try
            {
                UdpClient udp = udpBroadcaster;
                if (udp == null)
                {
                    return;
                }
                lock (udp)
                {
                    foreach (UdpInfo info in udpInfos)
                    {
                        udpBroadcaster.Send(info.Data, info.Data.Length, info.EndPoint);
                    }
                }
            }
            catch (Exception)
            {
                // Escape this call before A) memory leaks or B) hard crashes in file system code
            }
        }
        /// <summary>
        /// Stops the worker, closes the UDP client and stops both TCP listeners, then clears Url
        /// and isListening. A pending accept callback that runs after its field is cleared cannot
        /// find its TcpInfo; GetTcpInfoFromListener throws, and OnTcpListener catches the
        /// exception.
        /// </summary>
        private void StopListeners()
        {
            lock (listenerLock)
            {
                if (udpBroadcaster != null)
                {
                    lock (udpBroadcaster)
                    {
                        udpThreadManager.Stop();
                        udpBroadcaster.Close();
                        udpThreadManager = null;
                    }
                    udpBroadcaster = null;
                }

                if (defaultPortTcpInfo != null)
                {
                    defaultPortTcpInfo.Listener.Stop();
                    defaultPortTcpInfo = null;
                }
                if (wordwallPortTcpInfo != null)
                {
                    wordwallPortTcpInfo.Listener.Stop();
                    wordwallPortTcpInfo = null;
                }
                Url = null;
                isListening = false;
            }
        }
        /// <summary>
        /// One prepared announcement: the JSON text, its ASCII bytes and the broadcast target.
        /// </summary>
        private class UdpInfo
        {
            public string Text { get; set; }
            public byte[] Data { get; set; }
            public IPEndPoint EndPoint { get; set; }
        }
        /// <summary>
        /// Per-listener counters: Listening is the number of pending accepts and Streaming the
        /// number of connections being served.
        /// </summary>
        private class TcpInfo
        {
            public TcpListener Listener { get; set; }
            public int Streaming { get; set; }
            public int Listening { get; set; }
            public int Port { get; set; }
        }
        /// <summary>
        /// Matches by reference against the two current listeners and throws ArgumentException for
        /// a listener that is no longer held, such as one stopped by StopListeners.
        /// </summary>
        private TcpInfo GetTcpInfoFromListener(TcpListener listener)
        {
            if (defaultPortTcpInfo != null)
            {
                if (defaultPortTcpInfo.Listener == listener)
                {
                    return defaultPortTcpInfo;
                }
            }
            if (wordwallPortTcpInfo != null)
            {
                if (wordwallPortTcpInfo.Listener == listener)
                {
                    return wordwallPortTcpInfo;
                }
            }
            throw new ArgumentException();
        }
        /// <summary>
        /// Each listener keeps one pending accept. After accepting, another accept is started
        /// unless the stream count has reached the limit. The counts change before the accept
        /// ends, so when ending it throws, ManageConcurrencyEnd still begins the next accept.
        /// </summary>
        private TcpClient ManageConcurrencyBegin(IAsyncResult result)
        {
            TcpInfo info = GetTcpInfoFromListener((TcpListener)result.AsyncState);
            info.Listening -= 1;
            info.Streaming += 1;
            TcpClient client = info.Listener.EndAcceptTcpClient(result);
            // The accept that brings Streaming to 256 starts no new accept, which leaves Listening
            // at 0 until a connection ends.
            bool overloaded = info.Streaming >= concurrentClientLimit;
            if (!overloaded)
            {
                info.Listening += 1;
                info.Listener.BeginAcceptTcpClient(new AsyncCallback(OnTcpListener), info.Listener);
            }
            return client;
        }
        private void ManageConcurrencyEnd(IAsyncResult result)
        {
            TcpInfo info = GetTcpInfoFromListener((TcpListener)result.AsyncState);
            // Read before the decrement: true when no accept is pending or the listener was at the
            // limit. Example: Listening 0 and Streaming 256 drops to 255, so a new accept starts.
            // When an accept is already pending and the listener was below the limit, none is
            // added, so at most one accept stays pending.
            bool isListeningDown = info.Listening == 0 || info.Streaming >= concurrentClientLimit;
            info.Streaming -= 1;
            bool overloaded = info.Streaming >= concurrentClientLimit;
            if (isListeningDown && !overloaded)
            {
                info.Listening += 1;
                info.Listener.BeginAcceptTcpClient(new AsyncCallback(OnTcpListener), info.Listener);
            }
        }
        /// <summary>
        /// Serves one connection, which can carry several requests. Every 50 ms it checks for
        /// waiting bytes; each request resets the idle count, so the connection closes after about
        /// 15 seconds without requests or as soon as the client disconnects. The finally block
        /// releases the stream, the client and the concurrency slot in separate try blocks, so a
        /// failing close cannot skip ManageConcurrencyEnd.
        /// </summary>
        private void OnTcpListener(IAsyncResult result)
        {
            TcpClient client = null;
            NetworkStream stream = null;
            try
            {
                // Callbacks run on pool threads, so the UI culture is set on each one from the
                // shared locale id before responses are built.
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(RequestManager.LocaleId);
                client = ManageConcurrencyBegin(result);
                stream = client.GetStream();

                for (int i = 0; i < listenerTimeout; i++)
                {
                    Thread.Sleep(50);
                    if (client.Available != 0)
                    {
                        // Each request restarts the idle count.
                        i = 0;
                        try
                        {
                            string text = HttpHelper.ReadStream(stream, client.Available);
                            HttpPacket info = HttpHelper.GetInfo(text);
                            if (info != null)
                            {
                                WebResponse response = RequestManager.GetResponse(info.Path, info.Query, info.UserAgent);
                                // 304 is sent only when If-Modified-Since parsed and was not older
                                // and the response is cacheable; a request without that header
                                // gets the full response.
                                if (info.IsCacheOld == false && response.IsCacheable == true)
                                {
                                    HttpHelper.WriteResponse(stream, WebResponse.NotModified);
                                }
                                else
                                {
                                    HttpHelper.WriteResponse(stream, response);
                                }
                            }
                            else
                            {
                                // Requests that cannot be parsed, or use a method other than GET
                                // or POST, get Bad Request.
                                HttpHelper.WriteResponse(stream, WebResponse.BadRequest);
                            }
                        }
                        catch (RazorEngine.Templating.TemplateCompilationException e)
                        {
                            // Template compile failures are logged, and each compiler error is
                            // also written to debug output. Writing the 500 may itself fail on a
                            // broken connection, so that failure is ignored.
                            AddToErrorLog("InternalServerError", e);
                            foreach (System.CodeDom.Compiler.CompilerError x in e.Errors)
                            {
                                System.Diagnostics.Debug.WriteLine(x.ToString());
                            }
                            try
                            {
                                HttpHelper.WriteResponse(stream, WebResponse.ServerError);
                            }
                            catch (Exception) { }
                        }
                        catch (RandomMadmanException)
                        {
                            // this happens a lot and hides the errors above
                        }
                        catch (Exception e)
                        {
                            AddToErrorLog("InternalServerError", e);
                            try
                            {
                                HttpHelper.WriteResponse(stream, WebResponse.ServerError);
                            }
                            catch (Exception) { }
                        }
                    }
                    // Connected reflects the last socket operation, so a peer that has gone away
                    // ends the loop early.
                    if (!client.Connected)
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if ((e is RandomMadmanException) || (e is ProtocolViolationException))
                {
                    // Now IE throws this fairly regularly, why?
                    // Performance counters suggest it's not actually a problem, because IE passes all other possible requests.
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch (Exception) { }
                try
                {
                    if (client != null)
                    {
                        client.Close();
                    }
                }
                catch (Exception) { }
                try
                {
                    // Must run even when EndAcceptTcpClient threw, because ManageConcurrencyBegin
                    // has already changed the counts and this call may have to restart accepting.
                    ManageConcurrencyEnd(result);
                }
                catch (Exception) { }
            }
        }

        private class RandomMadmanException : IOException
        { }
    }
}
