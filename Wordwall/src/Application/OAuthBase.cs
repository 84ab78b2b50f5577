using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// Signs a request the OAuth 1.0 way (RFC 5849): the method, the normalized address and the
    /// sorted, percent-encoded parameters (the query's and the oauth_ ones) make the base string,
    /// signed with the consumer and token secrets.
    /// </summary>
    public class OAuthBase
    {
        public enum SignatureTypes
        {
            HMACSHA1
        }

        /// <summary>
        /// Only these ASCII bytes pass through unescaped. Every other byte, including space and
        /// '+', is written as %XX.
        /// </summary>
        private const string UnreservedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~";

        private readonly Random random = new Random();

        /// <summary>
        /// Seconds since 1 January 1970 (UTC).
        /// </summary>
        public string GenerateTimeStamp()
        {
            // Convert.ToInt64 rounds to the nearest second rather than truncating, so 1.6 seconds
            // past a whole second becomes the next second.
            TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt64(span.TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }

        public string GenerateNonce()
        {
            lock (random)
            {
                // Random is not thread-safe, hence the lock. The upper bound of Next is exclusive,
                // so nonces run from 123400 to 9999998.
                return random.Next(123400, 9999999).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Percent-encodes every byte of the UTF-8 text but the unreserved characters, with upper-case hex.
        /// </summary>
        private string UrlEncode(string value)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
            {
                // The cast is only used when b is below 128. Bytes of a multi-byte character are
                // escaped one by one, so "é" becomes "%C3%A9".
                char c = (char)b;
                if (b < 128 && UnreservedChars.IndexOf(c) >= 0)
                {
                    result.Append(c);
                }
                else
                {
                    // Upper-case hex matters here: "%2f" and "%2F" would give different base
                    // strings and so different signatures.
                    result.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Returns the percent-encoded signature; normalizedUrl and normalizedRequestParameters make
        /// the signed address (normalizedUrl + "?" + normalizedRequestParameters).
        /// </summary>
        public string GenerateSignature(Uri url, string consumerKey, string consumerSecret, string token, string tokenSecret, string httpMethod, string timeStamp, string nonce, SignatureTypes signatureType, out string normalizedUrl, out string normalizedRequestParameters)
        {
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            // A '+' in the query is read as a space before unescaping. Any oauth_ names already in
            // the query are dropped, so they are not signed a second time beside the ones added
            // below.
            string query = url.Query.TrimStart('?');
            foreach (string pair in query.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = Uri.UnescapeDataString((equals < 0 ? pair : pair.Substring(0, equals)).Replace('+', ' '));
                string value = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                if (!name.StartsWith("oauth_", StringComparison.Ordinal))
                {
                    parameters.Add(new KeyValuePair<string, string>(name, value));
                }
            }

            parameters.Add(new KeyValuePair<string, string>("oauth_consumer_key", consumerKey));
            parameters.Add(new KeyValuePair<string, string>("oauth_nonce", nonce));
            parameters.Add(new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA1"));
            parameters.Add(new KeyValuePair<string, string>("oauth_timestamp", timeStamp));
            parameters.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));
            if (!string.IsNullOrEmpty(token))
            {
                parameters.Add(new KeyValuePair<string, string>("oauth_token", token));
            }

            // Names and values are encoded before sorting because the order is taken over the
            // encoded text. Equal names sort by value, ordinally, so a=10 comes before a=2.
            List<KeyValuePair<string, string>> encoded = new List<KeyValuePair<string, string>>();
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                encoded.Add(new KeyValuePair<string, string>(UrlEncode(parameter.Key), UrlEncode(parameter.Value)));
            }
            encoded.Sort(delegate(KeyValuePair<string, string> a, KeyValuePair<string, string> b)
            {
                int byName = string.CompareOrdinal(a.Key, b.Key);
                return byName != 0 ? byName : string.CompareOrdinal(a.Value, b.Value);
            });

            StringBuilder parameterText = new StringBuilder();
            foreach (KeyValuePair<string, string> parameter in encoded)
            {
                if (parameterText.Length > 0)
                {
                    parameterText.Append('&');
                }
                parameterText.Append(parameter.Key).Append('=').Append(parameter.Value);
            }
            normalizedRequestParameters = parameterText.ToString();

            // The query is left out because its parameters are already in
            // normalizedRequestParameters. A port is kept only when it is not the scheme's
            // default, so :443 on https is dropped but :8443 stays.
            normalizedUrl = url.Scheme + "://" + url.Host;
            if (!url.IsDefaultPort)
            {
                normalizedUrl += ":" + url.Port.ToString(CultureInfo.InvariantCulture);
            }
            normalizedUrl += url.AbsolutePath;

            // With no token secret the key still ends in '&': a consumer secret of "s" gives the
            // key "s&".
            string key = UrlEncode(consumerSecret) + "&" + UrlEncode(tokenSecret);
            // Every piece has already been percent-encoded, so ASCII covers all of it.
            string signatureBase = httpMethod.ToUpperInvariant() + "&" + UrlEncode(normalizedUrl) + "&" + UrlEncode(normalizedRequestParameters);
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                // Base64 output can contain '+', '/' and '=', which are encoded here as well. The
                // result can go into a header or a query as it stands.
                return UrlEncode(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase))));
            }
        }
    }
}
