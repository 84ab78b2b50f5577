using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// Keeps one instance per user session: the first start owns a named mutex and listens on a named
    /// pipe; a later start sends its command line down the pipe and is told to stop.
    /// </summary>
    public static class ApplicationInstanceManager
    {
        private static Mutex instanceMutex;

        /// <summary>
        /// Returns true for the first instance, which then receives each later instance's command line
        /// through callback (on a worker thread). Returns false for a later instance, after handing on
        /// its command line.
        /// </summary>
        public static bool CreateSingleInstance(string name, EventHandler<InstanceCallbackEventArgs> callback)
        {
            string instanceName = name + "-" + Environment.UserName;
            bool createdNew;
            instanceMutex = new Mutex(true, @"Local\" + instanceName, out createdNew);
            if (!createdNew)
            {
                SendArgs(instanceName, Environment.GetCommandLineArgs());
                return false;
            }

            Thread listener = new Thread(delegate() { Listen(instanceName, callback); });
            listener.IsBackground = true;
            listener.Name = "ApplicationInstanceManager";
            listener.Start();
            return true;
        }

        private static void Listen(string instanceName, EventHandler<InstanceCallbackEventArgs> callback)
        {
            while (true)
            {
                try
                {
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream(instanceName, PipeDirection.In, 1))
                    {
                        pipe.WaitForConnection();
                        BinaryReader reader = new BinaryReader(pipe);
                        string[] args = new string[reader.ReadInt32()];
                        for (int i = 0; i < args.Length; i++)
                        {
                            args[i] = reader.ReadString();
                        }

                        if (callback != null)
                        {
                            callback(null, new InstanceCallbackEventArgs(args));
                        }
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private static void SendArgs(string instanceName, string[] args)
        {
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", instanceName, PipeDirection.Out))
                {
                    pipe.Connect(5000);
                    BinaryWriter writer = new BinaryWriter(pipe);
                    writer.Write(args.Length);
                    foreach (string arg in args)
                    {
                        writer.Write(arg);
                    }
                    writer.Flush();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
