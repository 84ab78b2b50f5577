using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace MILATOR.Response.Wordpad.Device
{
    /// <summary>
    /// Owns the one receiver device: opens it, reports its status to listeners and opens it again
    /// when it is plugged back in, lost, or reset. The setting WordpadReceiver names the receiver:
    /// a HID device path, or host:port of a receiver reached over a socket (the stand-in under
    /// stubs/WordpadReceiver listens on 127.0.0.1:26059). With no setting there is no receiver.
    /// </summary>
    public class WordpadDeviceManager : IWmDeviceChangeListener
    {
        private const int FirstConnectionDelay = 1000;
        private const int ReconnectionPeriod = 2000;
        private const int SocketConnectTimeout = 1000;

        private readonly object sync = new object();
        private Timer reconnectionTimer;

        static WordpadDeviceManager()
        {
            ReceiverPath = ConfigurationManager.AppSettings["WordpadReceiver"];
        }

        /// <summary>
        /// Starts looking for the receiver a second from now, so listeners can be attached first.
        /// </summary>
        public WordpadDeviceManager()
        {
            Device = new WordpadDevice();
            reconnectionTimer = new Timer(OnReconnectionTimer, null, FirstConnectionDelay, ReconnectionPeriod);
        }

        /// <summary>
        /// Where the receiver is found: a HID device path or host:port. Read from the
        /// WordpadReceiver application setting.
        /// </summary>
        public static string ReceiverPath { get; set; }

        public WordpadDevice Device { get; private set; }

        public WordpadStatusEnum Status
        {
            get { return Device.Status; }
        }

        public bool IsAvailable
        {
            get { return Device.IsAvailable; }
        }

        public void AttachDeviceStatusListener(IWordpadStatusListener listener)
        {
            Device.AttachStatusListener(listener);
        }

        /// <summary>
        /// Opens the receiver if it is not open. It stays Disconnected when none can be opened.
        /// </summary>
        public void TryConnection()
        {
            lock (sync)
            {
                if (Device.IsOpen || string.IsNullOrWhiteSpace(ReceiverPath))
                {
                    return;
                }

                Stream transport;
                try
                {
                    transport = OpenTransport(ReceiverPath.Trim());
                }
                catch (Exception)
                {
                    return;
                }

                Device.Open(transport);
                Device.Status = WordpadStatusEnum.Connected;
            }
        }

        /// <summary>
        /// Closes the receiver and opens it again, as after programming it.
        /// </summary>
        public void ForceReconnection()
        {
            lock (sync)
            {
                Device.Dispose();
                Device.Status = WordpadStatusEnum.Disconnected;
            }
            TryConnection();
        }

        public void Dispose()
        {
            reconnectionTimer.Dispose();
            Device.Dispose();
        }

        public void OnWmDeviceChangeInserted(object sender, WmDeviceChangeEventArgs e)
        {
            TryConnection();
        }

        public void OnWmDeviceChangeRemoved(object sender, WmDeviceChangeEventArgs e)
        {
            if (e.DevicePath != null && string.Equals(e.DevicePath, ReceiverPath, StringComparison.OrdinalIgnoreCase))
            {
                Device.Dispose();
                Device.Status = WordpadStatusEnum.Disconnected;
            }
        }

        /// <summary>
        /// A receiver that was lost, unplugged or reset is looked for again. One that timed out or
        /// has old firmware is left until it is plugged in again or reconnected by hand.
        /// </summary>
        private void OnReconnectionTimer(object state)
        {
            if (Device.Status == WordpadStatusEnum.Disconnected || Device.Status == WordpadStatusEnum.Error)
            {
                TryConnection();
            }
        }

        private static Stream OpenTransport(string path)
        {
            int colon = path.LastIndexOf(':');
            int port;
            if (colon > 0 && path.IndexOf('\\') < 0 && int.TryParse(path.Substring(colon + 1), out port))
            {
                TcpClient client = new TcpClient();
                bool isConnected = false;
                try
                {
                    isConnected = client.ConnectAsync(path.Substring(0, colon), port).Wait(SocketConnectTimeout);
                }
                finally
                {
                    if (!isConnected)
                    {
                        client.Close();
                    }
                }
                if (!isConnected)
                {
                    throw new IOException("no receiver at " + path);
                }
                client.NoDelay = true;
                return client.GetStream();
            }
            return HidDeviceHelper.OpenDevice(path, WordpadDevice.ReportLength);
        }
    }
}
