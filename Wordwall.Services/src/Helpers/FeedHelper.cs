/*
 * Supplies lists of FeedItem titles and URLs for a locale: trending topics fetched as JSON over
 * HTTP, and fixed lists of news feed addresses. GetTwitterTrends maps the locale id through
 * GetWoeid to a location id, then either returns the static cache or fetches the trends URL, cuts
 * the trend array out of the response, deserializes it into Trend objects and copies each name and
 * decoded query into a new item. The cache fields are static, so every caller in the process
 * shares them. GetFeaturedFeeds uses no shared state and builds a new list on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;
using System.Web;

namespace MILATOR.Wordwall.Services.Helpers
{
    public static class FeedHelper
    {
        /// <summary>
        /// A single cache holds the trends of the most recently fetched location; a request for a
        /// different location refreshes it.
        /// </summary>
        private static List<FeedItem> twitterCacheItems = null;
        /// <summary>
        /// Location id the cached items were fetched for; it is compared with the current request's
        /// GetWoeid result to decide whether the cache still applies.
        /// </summary>
        private static int twitterCacheWoeid;
        /// <summary>
        /// Ten minutes (the constructor takes hours, minutes, seconds); a cache older than this is
        /// fetched again.
        /// </summary>
        private static readonly TimeSpan twitterCacheRefresh = new TimeSpan(0, 10, 0);
        private static DateTime twitterCacheTime;

        /// <summary>
        /// Shape of one entry in the trend array; the property names follow the JSON member names
        /// so JavaScriptSerializer can fill them, and only name and query are read below.
        /// </summary>
        private class Trend
        {
            public string name { get; set; }
            public string url { get; set; }
            public string promoted_content { get; set; }
            public string query { get; set; }
            public string events { get; set; }
        }

        /// <summary>
        /// Maps a Windows locale id to the numeric location id placed in the trends URL; each
        /// listed locale has its own value, and any other id, including 0, falls through to 1.
        /// </summary>
        private static int GetWoeid(int localeId)
        {
            switch (localeId)
            {
                // en-US
                case 1033:
                    return 23424977;
                // en-GB
                case 2057:
                    return 23424975;
                // en-CA
                case 4105:
                    return 23424775;
                // sv-SE
                case 1053:
                    return 23424954;
                // ru-RU
                case 1049:
                    return 23424936;
                // de
                case 1031:
                    return 23424829;
                // it
                case 1040:
                    return 23424853;
                // pt-BR
                case 1046:
                    return 23424768;
            }
            // search Worldwide
            return 1;
        }

        /// <summary>
        /// Get a feed of twitter trends based on the current locale, for use on the LifeSearch tab
        /// </summary>
        public static List<FeedItem> GetTwitterTrends(int localeId)
        {
            // Refetches when nothing is cached yet, when the cache is more than ten minutes old,
            // or when the locale maps to a different location id; two unlisted locales both map to
            // 1 and so share one cached list.
            if (twitterCacheItems == null || DateTime.Now - twitterCacheTime > twitterCacheRefresh || twitterCacheWoeid != FeedHelper.GetWoeid(localeId))
            {
                twitterCacheTime = DateTime.Now;
                twitterCacheWoeid = FeedHelper.GetWoeid(localeId);
                // A new list is assigned rather than the old one cleared, so a list already
                // returned to an earlier caller keeps its items.
                twitterCacheItems = new List<FeedItem>();

                // The location id goes into the path, e.g. locale 2057 gives
                // .../trends/23424975.json.
                var url = "https://api.twitter.com/1/trends/" + FeedHelper.GetWoeid(localeId) + ".json";

                var request = WebRequest.Create(new Uri(url));
                // Blocks until the response arrives; WebRequest throws WebException on a failed
                // request or an error status, and that exception leaves this method.
                var response = request.GetResponse();
                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                {
                    string json = readStream.ReadToEnd();

                    var ser = new JavaScriptSerializer();

                    // remove extraneous data from the end of the json response: we only need the trend list
                    int trendsIdx = json.IndexOf("trends");
                    // Keeps the text from the first '[' after the word trends to the first ']'
                    // after that, both brackets included: [{"trends":[{"name":"a"}],"as_of":"x"}]
                    // becomes [{"name":"a"}]. If the response has no trends text, IndexOf returns
                    // -1 and the '[' search starting at -1 throws.
                    int first_bracket = json.IndexOf('[', trendsIdx);
                    int last_bracket = json.IndexOf(']', first_bracket);
                    json = json.Substring(first_bracket, last_bracket - first_bracket + 1);

                    // Members missing from a JSON entry stay null on the Trend object.
                    var trends = ser.Deserialize<List<Trend>>(json);
                    foreach (Trend trend in trends)
                    {
                        // Title takes the trend name, and Url takes the query URL-decoded, so
                        // %23topic becomes #topic.
                        twitterCacheItems.Add(new FeedItem()
                        {
                            Title = trend.name,
                            Url = HttpUtility.UrlDecode(trend.query)
                        });
                    }
                }
            }
            // Returns the cached list itself, not a copy, so callers share one instance until a
            // refresh replaces it.
            return twitterCacheItems;
        }

        public static List<FeedItem> GetFeaturedFeeds(int localeId)
        {
            var featuredFeeds = new List<FeedItem>();

            // Only 1053 has its own list; every other locale id gets the default list.
            switch (localeId)
            {
                case 1053: // sv-SE
                    featuredFeeds.Add(new FeedItem { Url = "www.8sidor.se/rss", Title = "8 sidor" });
                    featuredFeeds.Add(new FeedItem { Url = "www.dn.se/m/rss/senaste-nytt", Title = "DN Nyheter" });
                    featuredFeeds.Add(new FeedItem { Url = "expressen.se/rss/nyheter", Title = "Expressen Nyheter" });
                    featuredFeeds.Add(new FeedItem { Url = "www.aftonbladet.se/nyheter/rss.xml", Title = "Aftonbladet Nyheter" });
                    break;
                default:
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/rss.xml", Title = "BBC | Top Stories" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/world/rss.xml", Title = "BBC | World" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/uk/rss.xml", Title = "BBC | UK" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/science_and_environment/rss.xml", Title = "BBC | Science" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/business/rss.xml", Title = "BBC | Business" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/politics/rss.xml", Title = "BBC | Politics" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/health/rss.xml", Title = "BBC | Health" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/technology/rss.xml", Title = "BBC | Technology" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/education/rss.xml", Title = "BBC | Education" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.bbci.co.uk/news/entertainment_and_arts/rss.xml", Title = "BBC | Entertainment and Arts" });
                    featuredFeeds.Add(new FeedItem() { Url = "www.bbc.co.uk/newsround/rss.xml", Title = "CBBC | Newsround" });
                    featuredFeeds.Add(new FeedItem() { Url = "feeds.guardian.co.uk/theguardian/rss", Title = "Guardian" });
                    featuredFeeds.Add(new FeedItem() { Url = "www.telegraph.co.uk/news/rss", Title = "Telegraph" });
                    featuredFeeds.Add(new FeedItem() { Url = "www.thetimes.co.uk/tto/news/rss", Title = "Times" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/uk", Title = "Yahoo | UK" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/world", Title = "Yahoo | World" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/tech", Title = "Yahoo | Technology" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/science", Title = "Yahoo | Science" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/business", Title = "Yahoo | Business" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/sports", Title = "Yahoo | Sports" });
                    featuredFeeds.Add(new FeedItem() { Url = "uk.news.yahoo.com/rss/entertainment", Title = "Yahoo | Entertainment" });
                    break;
            }
            return featuredFeeds;
        }
    }
}
