/*
 * Builds HTTP responses: status-only shared instances, or OK bodies from text, JSON or a stream,
 * each with a content type and a cacheable flag. Zip gzips a text body into ZipData and clears
 * Text, so the body sits in Text or ZipData depending on IsZipped. Stream bodies cannot be zipped.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public class WebResponse
    {
        const string htmlContentType = "text/html; charset=utf-8";
        const string jsonContentType = "application/json";

        /// <summary>
        /// Zip leaves text shorter than this many characters uncompressed; the limit counts
        /// characters, not encoded bytes.
        /// </summary>
        const int minimumZipSize = 400;

        /// <summary>
        /// These shared instances carry only a status code and private setters, so callers cannot
        /// alter them; Zip returns early on them because Text is null.
        /// </summary>
        public static readonly WebResponse NotFound = new WebResponse(HttpStatusCode.NotFound);
        public static readonly WebResponse OK = new WebResponse(HttpStatusCode.OK);
        public static readonly WebResponse BadRequest = new WebResponse(HttpStatusCode.BadRequest);
        public static readonly WebResponse ServerError = new WebResponse(HttpStatusCode.InternalServerError);
        public static readonly WebResponse NotModified = new WebResponse(HttpStatusCode.NotModified);
        public static readonly WebResponse RequestTimeout = new WebResponse(HttpStatusCode.RequestTimeout);
        public static readonly WebResponse Gone = new WebResponse(HttpStatusCode.Gone);

        public WebResponse(HttpStatusCode code)
        {
            Code = code;
        }

        /// <summary>
        /// The JSON is turned into text here, so changes made to the model after construction are
        /// not sent.
        /// </summary>
        public WebResponse(JsonModel json, bool isCached = false)
        {
            Code = HttpStatusCode.OK;
            Text = json.ToString();
            ContentType = jsonContentType;
            IsCacheable = isCached;
        }

        public WebResponse(string data, bool isCached = false)
        {
            Code = HttpStatusCode.OK;
            Text = data;
            ContentType = htmlContentType;
            IsCacheable = isCached;
        }

        public WebResponse(Stream data, bool isCached = false)
        {
            Code = HttpStatusCode.OK;
            Stream = data;
            ContentType = htmlContentType;
            IsCacheable = isCached;
        }

        public WebResponse(Stream data, string contentType, bool isCached = false)
        {
            Code = HttpStatusCode.OK;
            Stream = data;
            ContentType = contentType;
            IsCacheable = isCached;
        }

        public WebResponse(string data, string contentType, bool isCached = false)
        {
            Code = HttpStatusCode.OK;
            Text = data;
            ContentType = contentType;
            IsCacheable = isCached;
        }
        
        public bool IsZipped { get; private set; }
		public HttpStatusCode Code { get; private set; }
		public string Text { get; private set; }
		public Stream Stream { get; private set; }
		public byte[] ZipData { get; private set; }
		public string ContentType { get; private set; }
        public bool IsCacheable { get; private set; }

        public void Zip()
        {
            // Stream bodies are rejected outright rather than skipped.
            if(Stream != null)
            {
                throw new NotImplementedException();
            }

            // Repeat calls do nothing once zipped; for example, 399 characters of text stays in
            // Text and IsZipped stays false.
            if(IsZipped || Text == null || Text.Length < minimumZipSize)
            {
                return;
            }

            byte[] rawData = Encoding.UTF8.GetBytes(Text);
            MemoryStream ms = new MemoryStream();
            // leaveOpen keeps ms usable after gzs is disposed, and the dispose writes the final
            // gzip data, so the read must come after this block.
            using (GZipStream gzs = new GZipStream(ms, CompressionMode.Compress, true))
            {
                gzs.Write(rawData, 0, rawData.Length);
            }

            // Rewind first, since writing left the position at the end.
            ms.Position = 0;
            byte[] buffer = new byte[ms.Length];
            ms.Read(buffer, 0, buffer.Length);

            ZipData = buffer;
            // Clearing Text makes ZipData the only copy of the body.
            Text = null;
            IsZipped = true;
        }

	}
}
