/*
 * Runs an image search over HTTP and turns the JSON reply into ImageResult objects. DoSearch first
 * fetches the raw text and then parses it, and the two steps fail in different ways. A network or
 * HTTP failure returns null and records its message in the static error properties. A reply that
 * cannot be parsed returns an empty list instead.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace MILATOR.Wordwall.Application.YQL
{
    public class ImageSearchHelper
    {
        private const int ResultsPerPage = 35;
        private const string SubscriptionKey = "YOUR_SUBSCRIPTION_KEY";
        // The address comes from the setting ImageSearchUrl of the program's config file when it is there.
        private static readonly string BaseUrl = System.Configuration.ConfigurationManager.AppSettings["ImageSearchUrl"] ?? "https://api.cognitive.microsoft.com/bing/v5.0/images/search?";

        /// <summary>
        /// These are static and shared by every instance, and a later successful search does not
        /// clear them.
        /// </summary>
        public static string ReadableError { get; private set; }
        public static string DetailedError { get; private set; }

        public List<ImageResult> DoSearch(string keywords, ImageSizeEnum imageSize, int page)
        {
            string result = FetchImages(keywords, imageSize, page);
            if (result != null)
                return ParseImages(result);
            return null;
        }

        private string FetchImages(string keywords, ImageSizeEnum imageSize, int page)
        {
            try
            {
                // Pages are zero-based with 35 results each, so page 2 asks for offset 70. The
                // size value is sent as the enum member's name, and null keywords become an empty
                // query.
                string parms = "count=" + ResultsPerPage + "&offset=" + (page * ResultsPerPage) + "&size=" + imageSize + "&q=" + Uri.EscapeDataString(keywords ?? string.Empty);
                string url = BaseUrl + parms;
                var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Headers.Add("Ocp-Apim-Subscription-Key", SubscriptionKey);
                using (System.Net.WebResponse resposne = request.GetResponse())
                {
                    StreamReader reader = new StreamReader(resposne.GetResponseStream());
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                ReadableError = ex.Message;
                DetailedError = ex.ToString();
            }
            return null;
        }

        /// <summary>
        /// Takes the first space-separated token as a byte count and divides it down to whole
        /// kilobytes, rounding down. For example, "52340 B" becomes 51.
        /// </summary>
        private int ToKilobytes(string x)
        {
            var p = x.Split(' ');
            return int.Parse(p[0]) / 1024;
        }

        private List<ImageResult> ParseImages(string result)
        {
            try
            {
                // A missing value array, a missing thumbnail or a non-numeric size throws inside
                // this block.
                var r = JsonConvert.DeserializeObject<ApiResponse>(result);

                var list = new List<ImageResult>();
                foreach (var apiImageResult in r.value)
                {
                    var imageResult = new ImageResult()
                    {
                        ThumbUrl = apiImageResult.thumbnailUrl,
                        ThumbWidth = apiImageResult.thumbnail.width,
                        ThumbHeight = apiImageResult.thumbnail.height,
                        Title = apiImageResult.name,
                        Url = apiImageResult.contentUrl,
                        Format = apiImageResult.encodingFormat,
                        Size = ToKilobytes(apiImageResult.contentSize),
                        Width = apiImageResult.width,
                        Height = apiImageResult.height
                    };
                    list.Add(imageResult);
                }
                return list;
            }
            catch (Exception)
            {
                // Any single bad entry therefore discards the whole page, not just that entry.
                return new List<ImageResult>();
            }
        }

        // ReSharper disable MemberCanBePrivate.Local
        // ReSharper disable UnusedAutoPropertyAccessor.Local
        class ApiResponse
        {
            public List<ApiResult> value;
        }

        class ApiResult
        {
            public string name;
            public string encodingFormat;
            public string thumbnailUrl;
            public ApiSize thumbnail;
            public string contentUrl;
            public string contentSize;
            public int width;
            public int height;
        }

        class ApiSize
        {
            public int width;
            public int height;
        }
        // ReSharper restore UnusedAutoPropertyAccessor.Local
        // ReSharper restore MemberCanBePrivate.Local
    }

    /// <summary>
    /// Size holds kilobytes as computed by ToKilobytes, while the width and height fields are
    /// copied straight from the reply.
    /// </summary>
    public class ImageResult
    {
        public string Url { get; set; }
        public string ThumbUrl { get; set; }
        public string Title { get; set; }
        public string Format { get; set; }
        public int Size { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int ThumbHeight { get; set; }
        public int ThumbWidth { get; set; }
    }

}
