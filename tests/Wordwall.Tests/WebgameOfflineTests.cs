using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Webgames.Shared;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// Tests that serve HTTP on loopback run alone: the offline server keeps a pool thread per open connection.
    /// </summary>
    [CollectionDefinition("Loopback servers", DisableParallelization = true)]
    public class LoopbackServersCollection
    {
    }

    /// <summary>
    /// The offline webgame server on loopback (run inside a loopback-only network namespace: it broadcasts).
    /// </summary>
    [Collection("Loopback servers")]
    public class WebgameOfflineTests
    {
        private const string server = "http://127.0.0.1:26057/";

        private class RecordingGame : IWebgameGame
        {
            public readonly List<string> Calls = new List<string>();

            private void Record(string call)
            {
                lock (Calls) { Calls.Add(call); }
            }

            public void SendWebgameReview() { }
            public void OnWebgameCommandPreload(bool isPreloaded) { Record("preload " + isPreloaded); }
            public void OnWebgameCommandJoin(int playerId) { Record("join " + playerId); }
            public void OnWebgameCommandStart(int playerId) { Record("start " + playerId); }
            public void OnWebgameCommandLeave(int playerId) { Record("leave " + playerId); }
            public void OnWebgameCommandName(int playerId, string forename, string surname, string uniqueId) { Record("name " + playerId + " " + forename + " " + surname); }
            public void OnWebgameCommandPick(int playerId, string pickGuid) { Record("pick " + playerId + " " + pickGuid); }
            public void OnWebgameCommandSubmitBuzz(int? page, int playerId) { Record("buzz " + playerId); }
            public void OnWebgameCommandSubmitText(string content, int? page, int playerId) { Record("text " + playerId + " " + content); }
            public void OnWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId) { Record("pin " + playerId); }
            public void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId) { Record("choice " + playerId + " " + choice + " page " + page); }
            public void OnWebgameCommandSubmitChoices(int[] choice, int? page, int playerId) { Record("choices " + playerId); }
            public void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId) { Record("sketch " + playerId); }
            public void OnWebgameCommandSubmitAnswer(int index, string answer, bool isCorrect, int? page, int playerId) { Record("answer " + playerId); }
            public void OnWebgameCommandError(WebgameErrorEnum error) { Record("error " + error); }
        }

        /// <summary>
        /// Posts a form to the server and returns the status code and the body.
        /// </summary>
        private static HttpStatusCode Post(string path, string form, out string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(server + path);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.AutomaticDecompression = DecompressionMethods.GZip;
            byte[] data = Encoding.ASCII.GetBytes(form);
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                body = reader.ReadToEnd();
                return response.StatusCode;
            }
        }

        /// <summary>
        /// Posts a form that must answer 200 and returns the JSON body.
        /// </summary>
        private static string PostOk(string path, string form)
        {
            string body;
            Assert.Equal(HttpStatusCode.OK, Post(path, form, out body));
            return body;
        }

        private static string Field(string json, string name)
        {
            return Regex.Match(json, "\"" + name + "\":\"?([^\",]*)").Groups[1].Value;
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public void PupilJoinsRegistersStartsAndAnswersOverHttpWhileAWrongSessionIsGone()
        {
            // The device announces itself by UDP broadcast on every adapter: refuse to run where that leaves the machine.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                Assert.True(adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback || adapter.OperationalStatus != OperationalStatus.Up, "run inside a loopback-only network namespace (unshare -n)");
            }
            string body;
            char item = DataHelper.ItemDelimiter, group = DataHelper.GroupDelimiter;
            RecordingGame game = new RecordingGame();
            OfflineWebgameDevice device = new OfflineWebgameDevice(2057);
            device.UseDefaultPort = false;
            PollQuizWebgameInterface iface = new PollQuizWebgameInterface();
            iface.Device = device;
            device.Interface = iface;
            iface.Game = game;
            iface.AddOption("theme", "Whiteboard");
            iface.AddOption("tiles", "0" + item + "Cat" + item + item + item + group + "0" + item + "Dog" + item + item + item);
            try
            {
                Assert.True(device.OnWebgameDeviceCommandSessionOpen(0, "Ms Smith"));
                Assert.True(device.OnWebgameDeviceCommandNameMode(NameModeEnum.Text, null));

                string join = PostOk("registration/join", "password=LOCAL&machine=tablet1&session=0&accepted=-1");
                string session = Field(join, "session_id"), player = Field(join, "session_player");
                Assert.Contains("name=\\\"forename\\\"", join);
                Assert.Equal(HttpStatusCode.OK, Post("registration/text", "session=" + session + "&player=" + player + "&forename=Ann&surname=Lee", out body));

                iface.OnWebgameEventGameStart();
                WaitFor(() => iface.IsStarted);

                string start = PostOk("request/start", "session=" + session + "&player=" + player);
                Assert.Equal("game", Field(start, "action"));
                string guid = Field(start, "game_guid");
                Assert.Contains("data-choice=\\\"1\\\"", PostOk("request/game", "session=" + session + "&game=" + guid));
                Assert.Equal(HttpStatusCode.OK, Post("submit", "session=" + session + "&player=" + player + "&game=" + guid + "&page=0&guid=s1&field0=1", out body));

                string wrong = session == "1" ? "2" : "1";
                Assert.Equal(HttpStatusCode.Gone, Post("request/start", "session=" + wrong + "&player=" + player, out body));
                Assert.Equal(HttpStatusCode.Gone, Post("submit", "session=" + wrong + "&player=" + player + "&game=" + guid + "&page=0&guid=s2&field0=0", out body));

                Assert.Equal(new[] { "join " + player, "name " + player + " Ann Lee", "start " + player, "choice " + player + " 1 page 0" }, game.Calls.ToArray());
            }
            finally
            {
                device.Dispose();
            }
        }
    }
}
