// Stand-in for the online webgame server (the vendor's hosted service is not available): a console
// program that serves the Webgames.Services contract to the teacher's program and a small JSON API to
// pupils, keeping everything in memory. Start: mono WebgameServer.exe [http://127.0.0.1:26080/]
using System;
using System.Threading;

namespace MILATOR.Webgames.Server
{
    /// <summary>
    /// Starts the stand-in server on the address given (loopback by default) and runs until killed.
    /// </summary>
    public static class Program
    {
        public const string DefaultAddress = "http://127.0.0.1:26080/";

        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : DefaultAddress;
            WebgameServer server = new WebgameServer(address);
            server.Start();
            Console.WriteLine("Webgame server stand-in: service " + server.ServiceAddress + ", pupils " + server.PupilAddress);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
