/*
 * Holds one parsed request as filled in by HttpHelper.GetInfo, which sets Method, PathAndQuery,
 * Path, Query, UserAgent and IsCacheOld but not Host or Body.
 */
using System.Net.Sockets;
using System.IO;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public class HttpPacket
    {
        public string Body { get; set; }
        public string Host { get; set; }
        public string Method { get; set; }
        public string Query { get; set; }
        public string UserAgent { get; set; }
        public string Path { get; set; }
        public string PathAndQuery { get; set; }
        public bool? IsCacheOld { get; set; }
    }
}
