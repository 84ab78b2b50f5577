// Stand-in for the program maker's web service (IWordwallService of Wordwall.Services), for its
// activity file host and for the image search. It is not the real server: it keeps users,
// activities, comments and news in memory, answers in the webHttp JSON wire format the client
// expects, and as licence server it refuses every licence or key lookup and every capability
// answer. Start: mono WordwallService.exe [--port 8731] [--images DIR]; it listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

namespace MILATOR.Wordwall.Stubs.WordwallService
{
    /// <summary>
    /// Starts the listener and hands each request to the Store.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8731;
            string images = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--images")
                {
                    images = args[i + 1];
                }
            }

            string root = "http://127.0.0.1:" + port + "/";
            Store store = new Store(root, Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "seed.json"), images);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            Console.WriteLine("Web service stand-in: " + root + "wordwall  image search: " + root + "images/search?  files: " + root + "files/");

            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Serve(store, context); });
            }
            return 0;
        }

        private static void Serve(Store store, HttpListenerContext context)
        {
            try
            {
                string body = null;
                if (context.Request.HasEntityBody)
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                }

                Reply reply = store.Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.QueryString, body);
                context.Response.StatusCode = reply.Status;
                if (reply.ContentType != null)
                {
                    context.Response.ContentType = reply.ContentType;
                }
                if (reply.Body != null)
                {
                    context.Response.ContentLength64 = reply.Body.Length;
                    context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }
    }

    /// <summary>
    /// An HTTP answer: status, content type and bytes (null for an empty body).
    /// </summary>
    public class Reply
    {
        public int Status = 200;
        public string ContentType;
        public byte[] Body;

        public static Reply Json(object value)
        {
            Reply reply = new Reply { ContentType = "application/json; charset=utf-8" };
            if (value == null)
            {
                reply.Body = Encoding.UTF8.GetBytes("null");
                return reply;
            }

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(value.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                reply.Body = stream.ToArray();
            }
            return reply;
        }

        public static Reply Empty()
        {
            return new Reply();
        }

        public static Reply NotFound()
        {
            return new Reply { Status = 404 };
        }
    }
}
