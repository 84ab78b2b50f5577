using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Device.Online;
using MILATOR.Webgames.Services;
using MILATOR.Webgames.Shared;
using MILATOR.Webgames.Shared.Helpers;
using MILATOR.Wordwall.Core.Games;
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
        public void PupilsAnswerEachPageThroughTheOnlineDeviceAndReadTheirReview()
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

                run.Run();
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
        /// Runs the device and the quiz inside the configured application domain while two pupils answer both pages.
        /// </summary>
        public class OnlineDeviceRun : MarshalByRefObject
        {
            public void Run()
            {
                // The program makes both devices at start-up; the offline one sets the locale the interface's threads take.
                new OfflineWebgameDevice(2057);
                OnlineWebgameDevice device = new OnlineWebgameDevice();
                // Opening the session starts the device's polling thread (a plain worker thread, no dispatcher).
                Assert.True(device.OnWebgameDeviceCommandSessionOpen(1, "Mr Teacher"));
                try
                {
                    WordwallGame game = WebgameQuiz.Start(device);

                    // Pupils join and name themselves at the session's url, and see the game the teacher preloaded.
                    string[] names = { "Ann", "Bob" }, pupils = new string[2];
                    for (int pupil = 0; pupil < 2; pupil++)
                    {
                        pupils[pupil] = device.Url.Replace("/?", "/{0}?") + "&player=" + Post<PlayerUpdate>(device.Url.Replace("/?", "/join?"), "").PlayerId;
                        Post<PlayerUpdate>(string.Format(pupils[pupil], "name"), "{\"Forename\":\"" + names[pupil] + "\",\"Surname\":\"Lee\"}");
                    }
                    WebgameInfo info = Session(pupils[0]).GameInfo;
                    Assert.Equal(WebgameIds.PollQuiz, info.WebgameId);
                    Assert.Contains("42", info.Options.ReadAsString("tiles"));

                    // Ann answers Paris then 42, Bob Rome then 42, each on the page the host shows.
                    int[][] choices = { new[] { 0, 1 }, new[] { 1, 1 } };
                    string[] scores = { "1:1/0 2:0/1", "1:2/0 2:1/1" };
                    for (int page = 0; page < 2; page++)
                    {
                        for (int pupil = 0; pupil < 2; pupil++)
                        {
                            Post<Submission>(string.Format(pupils[pupil], "submit"), "{\"Page\":" + Session(pupils[pupil]).GameInfo.Page + ",\"Fields\":[\"" + choices[pupil][page] + "\"]}");
                        }
                        WebgameQuiz.WaitFor(() => WebgameQuiz.Leaderboard(game) == scores[page]);
                        game.OnGameCommandNextPage();
                    }

                    // Each pupil reads the review of their own answers (1 right, 0 wrong) through the session.
                    game.OnGameCommandStop();
                    game.SendWebgameReview();
                    WebgameQuiz.WaitFor(() => Session(pupils[0]).Reviews.ContainsKey(2));
                    Dictionary<int, OptionValue[]> reviews = Session(pupils[1]).Reviews;
                    Assert.Equal(new[] { "1 1", "0 1" }, new[] { 1, 2 }.Select(p => reviews[p].ReadAsString("award0") + " " + reviews[p].ReadAsString("award1")));
                }
                catch (Exception e)
                {
                    // The assertions' own exceptions cannot cross into the test's domain.
                    throw new Exception(e.ToString());
                }
                finally
                {
                    // Stops the polling thread before the domain is unloaded.
                    device.OnWebgameDeviceCommandSessionClose();
                }
            }

            private static SessionClientInfo Session(string url)
            {
                using (WebClient web = new WebClient())
                {
                    return (SessionClientInfo)new DataContractJsonSerializer(typeof(SessionClientInfo)).ReadObject(new MemoryStream(web.DownloadData(string.Format(url, "session"))));
                }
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
    }
}
