/*
 * Runs keyword image searches against a web image-search endpoint, signing each request with OAuth
 * 1.0 HMAC-SHA1 consumer credentials, and turns the XML reply into ImageResource entries in
 * WordwallApp.SearchResources. FetchImages must run first: it stores the raw reply in the static
 * result field, which ParseImages then reads. FetchImages also records user-facing and diagnostic
 * text in ReadableError and DetailedError. The search market comes from the application locale and
 * is cached, and a 400 reply triggers one retry without it. All state is static, so every search
 * shares the same result, market and error fields.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using MILATOR.Wordwall.Services.Structures;

#endregion


namespace MILATOR.Wordwall.Application
{
    public static class YqlManager
    {
        #region Image Search

        private const string consumerKey =
            "YOUR_CONSUMER_KEY";

        private const string consumerSecret =
            "YOUR_CONSUMER_SECRET";

        /// <summary>
        /// Member names are used as-is in the dimensions query parameter. For example, medium
        /// yields &amp;dimensions=medium.
        /// </summary>
        public enum ImageSizeEnum
        {
            all,
            small,
            medium,
            large
        }

        #region Properties

        /// <summary>
        /// When true, FetchImages adds &amp;filter=-porn to the query.
        /// </summary>
        public static bool IsPornFilter { get; set; }

        #endregion

        #region Public Methods

        private static string token = string.Empty;
        private static string tokenSecret = string.Empty;

        /// <summary>
        /// Follows OAuth 1.0 HMAC-SHA1. The key is the percent-encoded consumer secret and token
        /// secret joined by '&amp;', and a null token secret gives an empty second half. The hash
        /// is Base64-encoded, then percent-encoded so it can go directly into a query string.
        /// </summary>
        private static string CreateOAuthSignature(string signatureBase, string consumerSecret, string tokenSecret)
        {
            // http://oauth.net

            // http://oauth.net/core/1.0/#rfc.section.A.7
            // http://tools.ietf.org/html/draft-hammer-oauth-10
            string key = string.Format("{0}&{1}", Uri.EscapeDataString(consumerSecret), Uri.EscapeDataString(tokenSecret ?? ""));
            byte[] dataBuffer = Encoding.UTF8.GetBytes(key);

            HMACSHA1 hmac = new HMACSHA1(dataBuffer);


            byte[] messageBytes = Encoding.ASCII.GetBytes(signatureBase);
            byte[] hash = hmac.ComputeHash(messageBytes);

            string encodedSignature = Convert.ToBase64String(hash);

            encodedSignature = Uri.EscapeDataString(encodedSignature);

            return encodedSignature;
        }

        // http://tools.ietf.org/html/draft-hammer-oauth-10
        // http://developer.yahoo.com/oauth/guide/oauth-signmessage.html
        // OAuth Core 1.0 states that the returned string should be a random sequences of about 16 alphanumeric characters.
        private static string CreateOAuthNonce()
        {
            const string ALPHANUMERIC = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

            var nonce = new StringBuilder();
            var rand = new Random();
            // The loop runs for i from 0 through 16, so the nonce has 17 characters drawn from the
            // 62-character alphabet.
            for (int i = 0; i <= 16; i++)
            {
                int pos = rand.Next(ALPHANUMERIC.Length);
                nonce.Append(ALPHANUMERIC[pos]);
            }

            return nonce.ToString();
        }

        /// <summary>
        /// Cached lowercase culture name such as en-gb. Null means not yet computed, and an empty
        /// string means the market parameter is left off for the 400 retry.
        /// </summary>
        private static string market;

        private static void GetMarketFromLocale()
        {
            if (market == null)
            {
                // Computed once and reused until FetchImages sets it back to null after a failed
                // retry.
                market = System.Globalization.CultureInfo.GetCultureInfo(WordwallApp.LocaleId).Name.ToLower();
            }
        }

        private const string imageBaseUrl = "http://yboss.yahooapis.com/ysearch/images?format=xml";

        /// <summary>
        /// Raw XML of the last successful search, overwritten by each success and read by
        /// ParseImages.
        /// </summary>
        private static string result;

        /// <summary>
        /// Both error properties are cleared at the start of each FetchImages call and stay null on
        /// success.
        /// </summary>
        public static string ReadableError { get; private set; }
        public static string DetailedError { get; private set; }

        /// <summary>
        /// Builds the query URL, signs it, appends the signature, and reads the whole response
        /// synchronously into result. Returns true on success. On failure it returns false with a
        /// user message in ReadableError and a diagnostic dump in DetailedError.
        /// </summary>
        public static bool FetchImages(string keywords, ImageSizeEnum imageSize)
        {
            ReadableError = null;
            DetailedError = null;

            // http://developer.yahoo.com/search/boss/boss_guide/Web_Services_Guide.html#codeex_php1
            // http://developer.yahoo.com/search/boss/boss_guide/ysearch_v1_resp_imgfields.html
            // http://developer.yahoo.com/yql/guide/yql-code-examples.html#yql-code-ex-web-services
            // http://developer.yahoo.com/search/boss/boss_guide/Supp_Web_Ser.html - dimensions (various query parms) 
            // http://developer.yahoo.com/search/boss/boss_guide/ysearch_v1_locale.html

            try
            {
                var o = new OAuthBase();
                GetMarketFromLocale();
                string m = market == string.Empty ? string.Empty : "&market=" + market;
                string f = IsPornFilter ? "&filter=-porn" : string.Empty;

                string nonce = o.GenerateNonce();
                string timestamp = o.GenerateTimeStamp();

                // For example, keywords "red car", size small, market en-gb and the filter off
                // give ...&dimensions=small&market=en-gb&q=red%20car.
                Uri uri = new Uri(imageBaseUrl + "&dimensions=" + imageSize + m + f + "&q=" + Uri.EscapeDataString(keywords));

                string normalizedUrl;
                string normalizedParameters;


                // No token or token secret is passed, so the signature uses only the consumer key
                // and secret. The request URL is built from the normalized URL and parameters this
                // returns, not from uri itself.
                string signature = o.GenerateSignature(
                    uri,
                    consumerKey,
                    consumerSecret,
                    null,
                    null,
                    "GET",
                    timestamp,
                    nonce,
                    OAuthBase.SignatureTypes.HMACSHA1,
                    out normalizedUrl,
                    out normalizedParameters);

                string url = normalizedUrl + "?" + normalizedParameters + "&oauth_signature=" + signature;

                System.Net.WebRequest request = WebRequest.Create(url);

                ServiceManager.ModifyHeaders(request);

                using (WebResponse response = request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    // Only the last response is kept, and ParseImages parses whatever this holds.
                    result = sr.ReadToEnd();
                }

                return true;
            }
            catch (WebException e)
            {
                // Mostly for debugging, but is also shown to user to help with support.
                DetailedError = "YQL-RESPONSE\r\n" + (String.IsNullOrWhiteSpace(e.Message) ? "no-message" : e.Message);
                // Appends every response header as a key=value line after the message.
                if (e.Response != null && e.Response.Headers != null)
                {
                    foreach (var key in e.Response.Headers.AllKeys)
                    {
                        DetailedError += "\r\n" + key + "=" + e.Response.Headers[key];
                    }
                }
                DetailedError += "\r\n\r\nYQL-EXCEPTION\r\n" + e.ToString();

                ReadableError = "Image search request failed.";

                if (!String.IsNullOrWhiteSpace(e.Message))
                {
                    // Only include message in main body of error message when there is actually some information given.
                    ReadableError += "\r\n\r\n'" + e.Message + "'\r\n";

                    // http://developer.yahoo.com/search/boss/boss_guide/Supp_Web_Ser.html - Errors
                    if (e.Message.Contains("400"))
                    {
                        // Remove market param and try again, sometimes produces 400 - Bad Request (“” region had empty user market), no mention of this in YQL docs...
                        if (market != string.Empty)
                        {
                            // Retries once without the market parameter. Because market is now
                            // empty, the nested call's own 400 branch skips the retry, so
                            // recursion stops at one level.
                            market = string.Empty;
                            var retried = FetchImages(keywords, imageSize);
                            if (retried)
                            {
                                // A successful retry is reported with no error text.
                                ReadableError = null;
                                DetailedError = null;
                                return true;
                            }
                            // After a failed retry, market is reset to null so the next search
                            // recomputes it from the locale and sends it again.
                            market = null;
                        }
                        return false;
                    }
                    if (e.Message.Contains("401"))
                    {
                        // A 401 with timestamp_refused in WWW-Authenticate means the server
                        // rejected the OAuth timestamp, so the user is pointed at the system
                        // clock. Other 401s keep the generic message.
                        if (e.Response != null && e.Response.Headers != null && (e.Response.Headers["WWW-Authenticate"] ?? string.Empty).Contains("timestamp_refused"))
                        {
                            ReadableError = "Image server refused request due to incorrect system clock.  Please ensure your system time and time zone are correctly set.";
                        }
                        return false;
                    }
                    // 407 (proxy authentication required) and 305 (use proxy) both point at proxy
                    // configuration.
                    if (e.Message.Contains("407") || e.Message.Contains("305"))
                    {
                        ReadableError = "Image server refused request due incorrect proxy server settings.";
                        return false;
                    }
                    // Reached only when no listed status code matched. A null Response means no
                    // HTTP reply arrived at all.
                    if (e.Response == null)
                    {
                        ReadableError += "No response to your request was received. Please ensure you have an internet connection and that a firewall or proxy server is not restricting your access.";
                        return false;
                    }
                }

                // Messages that are empty, or that match none of the cases above, end with the
                // generic ReadableError.
                return false;
            }
            catch (Exception e)
            {
                // Non-web failures, such as a malformed URI, only extend DetailedError.
                // ReadableError stays null, so callers get false with no user message.
                DetailedError += "\r\nYQL-EXCEPTION\r\n" + e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Parses the stored result from the last FetchImages call. Any failure, including a null
        /// result before any successful fetch, is reported through
        /// ServiceManager.RequestReportError instead of thrown.
        /// </summary>
        public static void ParseImages()
        {
            try
            {
                XDocument yahooSearch = XDocument.Parse(result);
                ParseImages(yahooSearch);
            }
            catch (Exception e)
            {
                ServiceManager.RequestReportError(e.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Scans every result element and collects thumbnailurl, url, width and height from any of
        /// its descendants. Accepted results are inserted at positions 0, 1, 2 and so on, so they
        /// keep response order and sit ahead of items already in SearchResources.
        /// </summary>
        private static void ParseImages(XDocument doc)
        {
            int count = 0;
            foreach (var info in doc.Root.Descendants("result"))
            {
                // Width and height stay 0 when the reply omits them or leaves them empty.
                int width = 0, height = 0;
                Uri thumbnailUri = null;
                Uri imageUri = null;

                foreach (var element in info.Descendants())
                {
                    switch (element.Name.LocalName)
                    {
                        case "thumbnailurl":
                            if (element.Value != String.Empty)
                            {
                                thumbnailUri = new Uri(element.Value);
                            }
                            break;
                        case "url":
                            if (element.Value != String.Empty)
                            {
                                imageUri = new Uri(element.Value);
                            }
                            break;
                        // A non-numeric width or height, or a malformed URL, throws and ends the
                        // scan. The public ParseImages catches it, and results inserted before
                        // that point remain.
                        case "width":
                            if (element.Value != String.Empty)
                            {
                                width = Int32.Parse(element.Value);
                            }
                            break;
                        case "height":
                            if (element.Value != String.Empty)
                            {
                                height = Int32.Parse(element.Value);
                            }
                            break;
                    }
                }

                // Some image URLs were bad, so discard
                if (imageUri != null && thumbnailUri != null)
                {
                    var resource = new ImageResource(thumbnailUri, imageUri, width, height);
                    WordwallApp.SearchResources.Insert(count++, resource);
                }
            }
        }

        /// <summary>
        /// Removes every '%' and parses the rest, so "12.5%" gives 12.5. Null or unparsable input
        /// gives null, and parsing follows the current culture.
        /// </summary>
        private static decimal? GetDecimal(string input)
        {
            if (input == null)
            {
                return null;
            }
            input = input.Replace("%", "");
            decimal result;
            if (Decimal.TryParse(input, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Parses with the current culture and returns null instead of throwing for null or
        /// unparsable input.
        /// </summary>
        private static DateTime? GetDateTime(string input)
        {
            if (input == null)
            {
                return null;
            }
            DateTime result;
            if (DateTime.TryParse(input, out result))
            {
                return result;
            }
            return null;
        }

        #endregion
    }
}
