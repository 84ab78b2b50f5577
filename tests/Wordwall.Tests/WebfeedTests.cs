/*
 * Checks the web feed path end to end. A feed body is served over HTTP on a free loopback port,
 * and the real device and interface are wired to a recording game. The interface is asked to poll
 * the feed, and the test waits until the server has answered at least three times. Each test then
 * checks that every item and author reached the game only once, in feed order, even though the
 * same body was fetched again and again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MILATOR.Response.Core;
using MILATOR.Response.Webfeed.Device;
using MILATOR.Response.Webfeed.Game;
using MILATOR.Response.Webfeed.Interface;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// Shares the loopback collection so this test does not run in parallel with the offline web
    /// game server test.
    /// </summary>
    [Collection("Loopback servers")]
    public class WebfeedTests
    {
        /// <summary>
        /// The first title is escaped twice: XML parsing leaves "5 &amp;amp;lt; 6", and the game
        /// must receive "5 &amp;lt; 6", so the feed code removes one more escape level. The second
        /// description parses to "&lt;p&gt;Two&lt;/p&gt;" and is expected as "Two", with its tags
        /// stripped.
        /// </summary>
        private const string rss = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Class</title>"
            + "<item><title>5 &amp;amp;lt; 6</title><description>First</description><guid>g1</guid><author>Ann</author></item>"
            + "<item><title>Second</title><description>&lt;p&gt;Two&lt;/p&gt;</description><guid>g2</guid><author>Bob</author></item>"
            + "</channel></rss>";

        /// <summary>
        /// Only the first entry has a link, which the Atom test reads back as its LinkUrl.
        /// </summary>
        private const string atom = "<?xml version=\"1.0\"?><feed xmlns=\"http://www.w3.org/2005/Atom\"><title>Class</title>"
            + "<entry><title>Atom one</title><id>a1</id><link href=\"http://localhost/a1\"/><content>One</content></entry>"
            + "<entry><title>Atom two</title><id>a2</id><content>Two</content></entry>"
            + "</feed>";

        /// <summary>
        /// Each list is locked while an entry is added, so additions made on another thread cannot
        /// clash.
        /// </summary>
        private class FeedGame : IWebfeedGame
        {
            public readonly List<FeedItem> Items = new List<FeedItem>();
            public readonly List<string> Authors = new List<string>();

            public void OnWebfeedCommandJoin(WebfeedDeviceNode node)
            {
                lock (Authors) { Authors.Add(node.Author); }
            }

            public void OnWebfeedCommandSubmit(FeedItem feedItem)
            {
                lock (Items) { Items.Add(feedItem); }
            }
        }

        /// <summary>
        /// Polls a feed served on loopback every second through the device, and returns what the game received after
        /// the feed was fetched at least twice.
        /// </summary>
        private static FeedGame Poll(string body, string contentType)
        {
            // Binding to port 0 lets the operating system pick a free port; the listener is
            // stopped at once so HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            int hits = 0;
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Every request gets the same body; once the server stops, GetContext throws and the
            // catch ends the thread.
            Thread serving = new Thread(() =>
            {
                try
                {
                    while (server.IsListening)
                    {
                        HttpListenerContext context = server.GetContext();
                        byte[] data = Encoding.UTF8.GetBytes(body);
                        context.Response.ContentType = contentType;
                        context.Response.OutputStream.Write(data, 0, data.Length);
                        context.Response.Close();
                        // The count goes up only after the response is closed, so hits counts
                        // finished responses.
                        Interlocked.Increment(ref hits);
                    }
                }
                catch (Exception)
                {
                }
            });
            // As a background thread it cannot keep the test process alive if it is still blocked
            // in GetContext.
            serving.IsBackground = true;
            serving.Start();

            FeedGame game = new FeedGame();
            WebfeedDevice device = new WebfeedDevice();
            WebfeedInterface iface = new WebfeedInterface();
            device.Initialize();
            iface.Device = device;
            device.Interface = iface;
            iface.Game = game;
            try
            {
                iface.OnWebfeedEventRequest("http://127.0.0.1:" + port + "/feed", 1);
                DateTime end = DateTime.Now.AddSeconds(15);
                // Up to 15 seconds are allowed for three finished responses, which means the
                // device has fetched the unchanged feed more than once.
                while (hits < 3 && DateTime.Now < end)
                {
                    Thread.Sleep(100);
                }
                Assert.True(hits >= 3, "the feed was polled " + hits + " times");
            }
            finally
            {
                // The interface is shut down before the server stops, so polling ends before the
                // address stops answering.
                iface.OnGameEventShutdown();
                server.Stop();
            }
            return game;
        }

        [Fact]
        public void RssFeedOnLoopbackGivesEachNewItemAndAuthorOnce()
        {
            FeedGame game = Poll(rss, "application/rss+xml; charset=utf-8");

            // Two items arrive despite repeated fetches, which shows that items already seen are
            // not sent again.
            Assert.Equal(new[] { "5 &lt; 6", "Second" }, game.Items.ConvertAll(i => i.Title).ToArray());
            Assert.Equal("Two", game.Items[1].Description);
            Assert.Equal(new[] { "Ann", "Bob" }, game.Authors.ToArray());
        }

        [Fact]
        public void AtomFeedOnLoopbackGivesEachNewEntryOnce()
        {
            FeedGame game = Poll(atom, "application/atom+xml");

            Assert.Equal(new[] { "Atom one", "Atom two" }, game.Items.ConvertAll(i => i.Title).ToArray());
            Assert.Equal("http://localhost/a1", game.Items[0].LinkUrl);
            // Arrival indexes count up from 0 in feed order, one for each new entry.
            Assert.Equal(new[] { 0, 1 }, game.Items.ConvertAll(i => i.ArrivalIndex).ToArray());
        }
    }
}
