using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Runtime.Serialization.Json;
using System.Text;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Device.Online;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Webgames.Services;
using MILATOR.Webgames.Shared;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// The online webgame device against the webgame server stand-in (stubs/WebgameServer) on loopback.
    /// The device's WebgameClient reads its endpoint from the application configuration, so the device
    /// runs in an application domain whose configuration holds the client section Wordwall.exe.config holds.
    /// </summary>
    public class WebgameOnlineTests
    {
        [Fact]
        public void PupilSubmissionReachesTheGameThroughTheOnlineDevice()
        {
            int port = FreePort();
            string baseAddress = "http://127.0.0.1:" + port + "/";
            string binDirectory = Path.GetDirectoryName(typeof(WebgameOnlineTests).Assembly.Location);
            Assembly stub = Assembly.LoadFrom(Path.Combine(binDirectory, "../../../../stubs/WebgameServer/bin/Debug/WebgameServer.exe"));
            IDisposable server = (IDisposable)Activator.CreateInstance(stub.GetType("MILATOR.Webgames.Server.WebgameServer"), baseAddress);
            string configFile = Path.GetTempFileName();
            AppDomain domain = null;
            try
            {
                server.GetType().GetMethod("Start").Invoke(server, null);
                File.WriteAllText(configFile, "<?xml version=\"1.0\"?><configuration><system.serviceModel><client>" +
                    "<endpoint address=\"" + baseAddress + "webgame\" binding=\"basicHttpBinding\" contract=\"MILATOR.Webgames.Services.IWebgameService\" />" +
                    "</client></system.serviceModel></configuration>");
                domain = AppDomain.CreateDomain("WebgameOnline", null, new AppDomainSetup() { ApplicationBase = binDirectory, ConfigurationFile = configFile });
                // Mono seeks the configured contract in load order and stops at an assembly with WPF types.
                domain.Load(typeof(WebgameClient).Assembly.GetName());
                OnlineDeviceRun run = (OnlineDeviceRun)domain.CreateInstanceAndUnwrap(typeof(OnlineDeviceRun).Assembly.FullName, typeof(OnlineDeviceRun).FullName);

                Assert.Equal(new[] { "join 1", "name 1 Ann Lee", "text 1 hello" }, run.Run());
            }
            finally
            {
                if (domain != null)
                {
                    AppDomain.Unload(domain);
                }
                server.Dispose();
                File.Delete(configFile);
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs the device inside the configured application domain and returns what the game was told.
        /// </summary>
        public class OnlineDeviceRun : MarshalByRefObject
        {
            public string[] Run()
            {
                RecordingGame game = new RecordingGame();
                OnlineWebgameDevice device = new OnlineWebgameDevice();
                device.Interface = new TextBrainstormWebgameInterface(3, 120) { Device = device, Game = game };
                // Opening the session starts the device's polling thread (a plain worker thread, no dispatcher).
                Assert.True(device.OnWebgameDeviceCommandSessionOpen(1, "Mr Teacher"));
                try
                {
                    Assert.True(device.OnWebgameDeviceCommandGameStart(Guid.NewGuid(), WebgameIds.TextBrainstorm, new[] { new OptionValue() { Tag = "maxchars", Value = "120" } }));

                    // A pupil joins, names himself and submits at the session's url.
                    string url = device.Url.Replace("/?", "/{0}?") + "&player=" + Post<PlayerUpdate>(device.Url.Replace("/?", "/join?"), "").PlayerId;
                    Post<PlayerUpdate>(string.Format(url, "name"), "{\"Forename\":\"Ann\",\"Surname\":\"Lee\"}");
                    Post<Submission>(string.Format(url, "submit"), "{\"Page\":0,\"Fields\":[\"hello\"]}");
                    Assert.True(game.Submitted.WaitOne(15000));
                }
                finally
                {
                    // Stops the polling thread before the domain is unloaded.
                    device.OnWebgameDeviceCommandSessionClose();
                }
                return game.Events.ToArray();
            }

            private static T Post<T>(string url, string body)
            {
                using (WebClient web = new WebClient())
                {
                    byte[] answer = web.UploadData(url, "POST", Encoding.UTF8.GetBytes(body));
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(answer));
                }
            }
        }

        /// <summary>
        /// Records the joins, names and texts the interface hands to the game.
        /// </summary>
        public class RecordingGame : IWebgameGame
        {
            public List<string> Events = new List<string>();
            public ManualResetEvent Submitted = new ManualResetEvent(false);

            public void OnWebgameCommandJoin(int playerId) { Events.Add("join " + playerId); }
            public void OnWebgameCommandName(int playerId, string forename, string surname, string uniqueId) { Events.Add("name " + playerId + " " + forename + " " + surname); }
            public void OnWebgameCommandSubmitText(string content, int? page, int playerId) { Events.Add("text " + playerId + " " + content); Submitted.Set(); }
            public void SendWebgameReview() { }
            public void OnWebgameCommandPreload(bool isPreloaded) { }
            public void OnWebgameCommandStart(int playerId) { }
            public void OnWebgameCommandLeave(int playerId) { }
            public void OnWebgameCommandPick(int playerId, string pickGuid) { }
            public void OnWebgameCommandSubmitBuzz(int? page, int playerId) { }
            public void OnWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId) { }
            public void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId) { }
            public void OnWebgameCommandSubmitChoices(int[] choice, int? page, int playerId) { }
            public void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId) { }
            public void OnWebgameCommandSubmitAnswer(int index, string answer, bool isCorrect, int? page, int playerId) { }
            public void OnWebgameCommandError(WebgameErrorEnum error) { }
        }
    }
}
