/*
 * Implements a minimal HTTP/1.1 exchange over raw sockets. ReadStream collects one request as
 * ASCII text, GetInfo splits its request line and headers into an HttpPacket, and WriteResponse
 * sends a WebResponse back as status line, headers and body. Headers are found by scanning the raw
 * text rather than a parsed table, and ReadStream uses the Content-Length and the end of the
 * header block to decide when a request is complete. Cache checks rest on one fixed Last-Modified
 * value that is computed lazily and shared by IsCacheOld and WriteResponse.
 */
using System.Text;
using System.IO;
using System;
using System.Net.Sockets;
using System.Threading;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public static class HttpHelper
    {
        /// <summary>
        /// Carriage return; GetHeader uses it to find where a header value ends.
        /// </summary>
        private const char cr = (char)13;

        /// <summary>
        /// The flag is set only after both the text and the date hold their values, and neither
        /// changes afterwards.
        /// </summary>
        private static bool lastModifiedOk = false;
        private static string lastModifiedText;
        private static DateTime lastModifiedDate;
        public static string LastModifiedText { get { if (lastModifiedOk) { return lastModifiedText; } GetLastModifiedInfo(); return lastModifiedText; } }
        public static DateTime LastModifiedDate { get { if (lastModifiedOk) { return lastModifiedDate; } GetLastModifiedInfo(); return lastModifiedDate; } }
        /// <summary>
        /// Uses a constant date, not a file time, so every cacheable response reports the same
        /// Last-Modified for the whole run. The text is that date converted to UTC in RFC 1123
        /// ("r") form, which is the form browsers send back in If-Modified-Since.
        /// </summary>
        private static void GetLastModifiedInfo()
        {
            lastModifiedDate = new DateTime(2014, 1, 1);
            lastModifiedText = lastModifiedDate.ToUniversalTime().ToString("r");
            lastModifiedOk = true;
        }

        /// <summary>
        /// The first round reads chunks until at least `available` bytes have arrived, and each
        /// later round does one more blocking read. After each round the request counts as complete
        /// when the blank line ending the headers is present and either there is no Content-Length
        /// or the text length equals header length plus Content-Length. Example: a 120-character
        /// header block with Content-Length: 30 is returned once 150 characters are held. After 500
        /// rounds with 50 ms sleeps, whatever arrived is returned.
        /// </summary>
        public static string ReadStream(NetworkStream stream, int available)
        {
            if (available == 0)
            {
                return string.Empty;
            }

            StringBuilder content = new StringBuilder();
            // The buffer is the size of what is waiting, capped at 256 bytes.
            byte[] temp = new byte[Math.Min(available, 256)];
            string request = null;

            int bytesRead = 0;
            int timeout = 0;
            while (timeout < 500)
            {
                do
                {
                    int temporary = stream.Read(temp, 0, temp.Length);
                    // A read of zero or less means the peer closed the connection, so the text
                    // gathered so far is returned at once.
                    if (temporary <= 0)
                    {
                        return content.ToString();
                    }
                    // ASCII decoding yields one character per byte, so the string length used in
                    // the completeness check equals the byte count.
                    string chunk = Encoding.ASCII.GetString(temp, 0, temporary);
                    content.Append(chunk);
                    bytesRead += temporary;
                }
                while (bytesRead < available);

                request = content.ToString();
                int contentLength = GetContentLength(request);
                int headerLength = GetHeaderLength(request);
                // A full header block with no Content-Length is a request without a body, such as
                // a plain GET.
                if (contentLength == -1 && headerLength != -1)
                {
                    return request;
                }
                if (contentLength != -1 && headerLength != -1 && request.Length == contentLength + headerLength)
                {
                    return request;
                }
                Thread.Sleep(50);
                timeout += 1;
            }
            return request;
        }
        /// <summary>
        /// Returns -1 when the header is absent or its value is not an integer.
        /// </summary>
        private static int GetContentLength(string request)
        {
            if (int.TryParse(GetHeader(request, "Content-Length"), out int length))
            {
                return length;
            }
            return -1;
        }
        /// <summary>
        /// Offset where the body starts, counting the four characters of the blank line; -1 until
        /// the blank line has arrived.
        /// </summary>
        private static int GetHeaderLength(string request)
        {
            int index = request.IndexOf("\r\n\r\n");
            if (index != -1)
            {
                return index + 4;
            }
            return -1;
        }
        /// <summary>
        /// Finds the first case-sensitive occurrence of the field name anywhere in the text, skips
        /// two characters for the colon and space, and returns everything up to the next CR.
        /// Example: "Content-Length: 42\r\n" gives "42". Returns null when the name is absent or
        /// the text ends before the value.
        /// </summary>
        private static string GetHeader(string request, string field)
        {
            int startIndex = request.IndexOf(field);
            if (startIndex == -1)
            {
                return null;
            }
            startIndex += (field.Length + 2);
            if (startIndex > request.Length)
            {
                return null;
            }

            int endIndex = request.IndexOf(cr, startIndex);
            if (endIndex == -1) // last header
            {
                return request.Substring(startIndex);
            }
            return request.Substring(startIndex, endIndex - startIndex);
        }
        /// <summary>
        /// Returns null when If-Modified-Since is absent or cannot be parsed. Returns false when it
        /// equals the Last-Modified text or is not earlier than the Last-Modified date, and true
        /// when it is earlier. Only false lets the caller answer 304.
        /// </summary>
        private static bool? IsCacheOld(string request)
        {
            try
            {
                string modifiedInfo = GetHeader(request, "If-Modified-Since");
                if (modifiedInfo != null)
                {
                    if (LastModifiedText == modifiedInfo)
                    {
                        return false;
                    }
                    DateTime date = DateTime.Parse(modifiedInfo);
                    return date < LastModifiedDate;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Example: "GET /game/play/?id=3 HTTP/1.1" gives Method "GET", PathAndQuery
        /// "/game/play/?id=3", Path "game/play" and Query "id=3". Returns null for blank text, a
        /// request line without two spaces, or a method other than GET or POST. Host and Body are
        /// left unset.
        /// </summary>
        public static HttpPacket GetInfo(string request)
        {
            if (string.IsNullOrWhiteSpace(request))
            {
                return null;
            }
            HttpPacket info = new HttpPacket();

            int state0Index = request.IndexOf(' ');
            if (state0Index <= 0)
            {
                return null;
            }
            int state1Index = request.IndexOf(' ', state0Index + 1);
            if (state1Index == -1)
            {
                return null;
            }
            info.Method = request.Substring(0, state0Index);
            string pathAndQuery = request.Substring(state0Index + 1, state1Index - state0Index - 1);
            info.PathAndQuery = pathAndQuery;
            info.IsCacheOld = IsCacheOld(request);
            info.UserAgent = GetHeader(request, "User-Agent");

            switch (info.Method)
            {
                case "GET":
                    int queryIndex = pathAndQuery.IndexOf('?');
                    if (queryIndex == -1)
                    {
                        info.Path = TrimSlashes(pathAndQuery);
                        info.Query = string.Empty;
                    }
                    else
                    {
                        info.Path = TrimSlashes(pathAndQuery.Substring(0, queryIndex));
                        info.Query = pathAndQuery.Substring(queryIndex + 1);
                    }
                    break;
                // For POST, the whole target becomes Path, including any "?". Query is the body
                // after the blank line, or empty when no blank line has arrived.
                case "POST":
                    info.Path = TrimSlashes(pathAndQuery);
                    int messageIndex = request.IndexOf("\r\n\r\n");
                    if (messageIndex != -1)
                    {
                        info.Query = request.Substring(messageIndex + 4);
                    }
                    else
                    {
                        info.Query = string.Empty;
                    }
                    break;
                default:
                    return null;
            }

            return info;
        }
        /// <summary>
        /// The body comes from the first of ZipData, Text and Stream that is not null, and its byte
        /// length is written as Content-Length; when all three are null, Content-Length is 0. The
        /// writer is flushed before any raw bytes so the headers come before the body. It is not
        /// disposed, because disposing a StreamWriter closes the stream the caller still uses for
        /// further requests.
        /// </summary>
        public static void WriteResponse(Stream stream, WebResponse response)
        {
            StreamWriter writer = new StreamWriter(stream);
            // HTTP header lines end in CR LF whatever the platform's own line end is.
            writer.NewLine = "\r\n";
            writer.Write("HTTP/1.1 ");
            // The status line carries the numeric value of Code followed by Code's name as text.
            writer.Write(((int)response.Code).ToString() + " ");
            writer.WriteLine(response.Code.ToString());
            writer.WriteLine("Server: Wordwall");

            // Only cacheable responses get Last-Modified, the value browsers later send back as
            // If-Modified-Since.
            if (response.IsCacheable)
            {
                writer.Write("Last-Modified: ");
                writer.WriteLine(LastModifiedText);
            }

            if (response.IsZipped)
            {
                writer.WriteLine("Content-Encoding: gzip");
            }

            if (response.ContentType != null)
            {
                writer.Write("Content-Type: ");
                writer.WriteLine(response.ContentType);
            }
            writer.Write("Content-Length: ");

            if (response.ZipData != null)
            {
                writer.WriteLine(response.ZipData.Length);
                writer.WriteLine();
                writer.Flush();
                using (MemoryStream ms = new MemoryStream(response.ZipData))
                {
                    ms.CopyTo(stream);
                }
                return;
            }
            if (response.Text != null)
            {
                // Content-Length counts UTF-8 bytes, not characters, so text with non-ASCII
                // letters gets the correct length.
                byte[] text = Encoding.UTF8.GetBytes(response.Text);
                writer.WriteLine(text.Length);
                writer.WriteLine();
                writer.Flush();
                BinaryWriter binaryWriter = new BinaryWriter(stream);
                binaryWriter.Write(text);
                binaryWriter.Flush();
                return;
            }
            if (response.Stream != null)
            {
                // Stream.Length throws for streams that cannot seek, so this branch needs a
                // seekable stream.
                writer.WriteLine(response.Stream.Length);
                writer.WriteLine();
                writer.Flush();
                response.Stream.CopyTo(stream);
                return;
            }

            writer.WriteLine("0");
            writer.WriteLine();
            writer.Flush();
        }
        /// <summary>
        /// Removes at most one leading and one trailing slash: "/a/b/" gives "a/b", "/" gives ""
        /// and "//a//" gives "/a/".
        /// </summary>
        private static string TrimSlashes(string path)
        {
            if (path.Length > 0 && path[0] == '/')
            {
                path = path.Substring(1);
            }
            string lastChar = path.Length > 0 ? path[path.Length - 1].ToString() : string.Empty;
            if (lastChar == @"/")
            {
                path = path.Substring(0, path.Length - 1);
            }
            return path;
        }
    }
}
