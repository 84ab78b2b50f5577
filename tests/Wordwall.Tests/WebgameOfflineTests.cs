using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using MILATOR.Response.Webgame.Device;
using MILATOR.Response.Webgame.Device.Offline;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.View;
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

        [Fact]
        public void PupilsJoinRegisterAndAnswerEachPageOverHttpWhileAWrongSessionIsGone()
        {
            // The device announces itself by UDP broadcast on every adapter: refuse to run where that leaves the machine.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                Assert.True(adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback || adapter.OperationalStatus != OperationalStatus.Up, "run inside a loopback-only network namespace (unshare -n)");
            }
            string body;
            OfflineWebgameDevice device = new OfflineWebgameDevice(2057);
            device.UseDefaultPort = false;
            try
            {
                Assert.True(device.OnWebgameDeviceCommandSessionOpen(0, "Ms Smith"));
                Assert.True(device.OnWebgameDeviceCommandNameMode(NameModeEnum.Text, null));
                WordwallGame game = WebgameQuiz.Start(device);

                string[] names = { "Ann", "Bob" }, pupils = new string[2];
                for (int pupil = 0; pupil < 2; pupil++)
                {
                    string join = PostOk("registration/join", "password=LOCAL&machine=" + names[pupil] + "&session=0&accepted=-1");
                    pupils[pupil] = "session=" + Field(join, "session_id") + "&player=" + Field(join, "session_player");
                    Assert.Contains("name=\\\"forename\\\"", join);
                    Assert.Equal(HttpStatusCode.OK, Post("registration/text", pupils[pupil] + "&forename=" + names[pupil] + "&surname=Lee", out body));
                }
                string guid = Field(PostOk("request/start", pupils[0]), "game_guid");
                Assert.Equal("game", Field(PostOk("request/start", pupils[1]), "action"));

                // Each page shows only its own tiles, numbered from 0: "42", the fifth tile, is choice 1 of page 1.
                string pages = PostOk("request/game", pupils[0].Split('&')[0] + "&game=" + guid);
                Assert.Contains("data-index=\\\"4\\\" data-choice=\\\"1\\\"", pages);
                Assert.DoesNotContain("data-choice=\\\"3\\\"", pages);

                // Ann answers Paris then 42, Bob Rome then 42, each on the page the host shows.
                int[][] choices = { new[] { 0, 1 }, new[] { 1, 1 } };
                for (int page = 0; page < 2; page++)
                {
                    for (int pupil = 0; pupil < 2; pupil++)
                    {
                        string shown = Field(PostOk("request/refresh", pupils[pupil]), "game_page");
                        Assert.Equal(HttpStatusCode.OK, Post("submit", pupils[pupil] + "&game=" + guid + "&page=" + shown + "&guid=s" + page + "&field0=" + choices[pupil][page], out body));
                    }
                    game.OnGameCommandNextPage();
                }
                Assert.Equal("1:2/0 2:1/1", WebgameQuiz.Leaderboard(game));

                game.OnGameCommandStop();
                game.SendWebgameReview();
                // Each pupil's review marks their own answers (1 right, 0 wrong): both of Ann's right, Bob's first wrong.
                string[] marks = { "1 1", "0 1" };
                for (int pupil = 0; pupil < 2; pupil++)
                {
                    WebgameQuiz.WaitFor(() =>
                    {
                        string review = PostOk("request/refresh", pupils[pupil]).Replace("\\", "");
                        return Field(review, "award0") + " " + Field(review, "award1") == marks[pupil];
                    });
                }

                string wrong = pupils[0].StartsWith("session=1&") ? "2" : "1";
                Assert.Equal(HttpStatusCode.Gone, Post("request/start", "session=" + wrong + "&player=1", out body));
                Assert.Equal(HttpStatusCode.Gone, Post("submit", "session=" + wrong + "&player=1&game=" + guid + "&page=0&guid=s2&field0=0", out body));
            }
            finally
            {
                device.Dispose();
            }
        }
    }

    /// <summary>
    /// The quiz both web game tests play: "Capital of France?" (Paris, Rome, Oslo) and "7 x 6?" (48, 42, 36), started
    /// as the program starts a web game (its view and theme stood in for), with the objects of its web layout as
    /// WebgameManager.CreateObjectImages sends them (that part draws with WPF).
    /// </summary>
    internal static class WebgameQuiz
    {
        private class Panel : IQuizObjectPanel
        {
            public IWordwallGame Game { get { return null; } }
        }

        public static WordwallGame Start(IWebgameDevice device)
        {
            string[][] questions = { new[] { "Capital of France?", "*Paris", "Rome", "Oslo" }, new[] { "7 x 6?", "48", "*42", "36" } };
            QuizData quiz = new QuizData();
            StringBuilder tiles = new StringBuilder();
            for (int page = 0; page < questions.Length; page++)
            {
                Item question = new Item { Text = questions[page][0] };
                foreach (string answer in questions[page].Skip(1))
                {
                    // A leading '*' marks the right answer.
                    question.Items.Add(new Item { Text = answer.TrimStart('*'), IsChecked = answer.StartsWith("*") });
                    tiles.Append(page).Append(DataHelper.ItemDelimiter).Append(answer.TrimStart('*')).Append(DataHelper.ItemDelimiter, 4).Append(DataHelper.GroupDelimiter);
                }
                quiz.Items.Add(question);
            }
            WordwallGame game = WordwallGame.Create(typeof(WordwallGame).Assembly.GetType("MILATOR.Wordwall.Core.Games.Quiz.WebgamePollQuizGame", true), quiz);
            game.Register = new Register();
            game.Theme = new CoreBehaviourTests.Theme();
            game.ObjectPanels = game.ObjectPanelTypes.Select(t => (IObjectPanel)new Panel()).ToList();
            game.ConfigureObjectPanels();
            game.BuildAllPages(new ThemeCapabilities(), false);

            WebgameInterface iface = game.BuildWebgameInterface();
            iface.Device = device;
            device.Interface = iface;
            iface.Game = game;
            iface.AddOption("theme", "Whiteboard");
            iface.AddOption("tiles", tiles.ToString());
            iface.AddOption("pages", game.WebgamePageCount);
            iface.OnWebgameEventGamePreload();
            Assert.True(iface.WaitForPreload());
            game.OnGameCommandStart();
            game.OnThemeEventIntroComplete();
            WaitFor(() => iface.IsStarted);
            return game;
        }

        /// <summary>
        /// Each player's right and wrong answers in the game's results log: "id:right/wrong ...".
        /// </summary>
        public static string Leaderboard(WordwallGame game)
        {
            return string.Join(" ", game.GetLeaderboardResults().PlayerResults.OrderBy(r => r.Id).Select(r => r.Id + ":" + r.Result1 + "/" + r.Result2));
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }
    }
}
