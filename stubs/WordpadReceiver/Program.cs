// Stand-in for the Wordpad USB radio receiver (a device that cannot be had). It listens on a
// loopback socket for the host, exchanges the same 65-byte reports the HID receiver does, answers
// the host's commands as the receiver would, and plays virtual handsets whose joins and key
// presses are typed on standard input.
//
//   WordpadReceiver.exe [port] [firmware] [mac]
//     port      TCP port on 127.0.0.1, default 26059; 0 picks a free one
//     firmware  receiver firmware version major.minor.patch, default 2.0.0
//     mac       receiver MAC address in hex, default 00A1B2C3
//
// Standard input, one command a line:
//   join <handset mac hex> [firmware]   a handset asks to register and then joins the session
//   key <handset mac hex> <action>      a registered handset sends a key action (1..255)
//   quit
// Standard output: "listening <port>" once ready, then one line for each event.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace WordpadReceiver
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 26059;
            int firmware = args.Length > 1 ? Receiver.ParseVersion(args[1]) : 0x020000;
            uint mac = args.Length > 2 ? uint.Parse(args[2], NumberStyles.HexNumber) : 0x00A1B2C3;

            Receiver receiver = new Receiver(firmware, mac);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.Out.WriteLine("listening " + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();

            Thread acceptThread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    client.NoDelay = true;
                    receiver.Serve(client);
                }
            });
            acceptThread.IsBackground = true;
            acceptThread.Start();

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                receiver.Command(words);
            }
            listener.Stop();
            return 0;
        }
    }

    /// <summary>
    /// The receiver and its virtual handsets.
    /// </summary>
    internal class Receiver
    {
        private const int ReportLength = 65;
        private const byte SectorBoot = 1;
        private const byte SectorMain = 2;

        private readonly object sync = new object();
        private readonly int firmware;
        private readonly uint mac;
        private readonly Dictionary<uint, byte> handsetIds = new Dictionary<uint, byte>();
        private readonly Dictionary<ushort, byte[]> broadcasts = new Dictionary<ushort, byte[]>();
        private Stream host;
        private byte sector = SectorMain;
        private byte session;
        private byte channel = 11;
        private string name = string.Empty;

        public Receiver(int firmware, uint mac)
        {
            this.firmware = firmware;
            this.mac = mac;
        }

        public static int ParseVersion(string text)
        {
            string[] parts = text.Split('.');
            return int.Parse(parts[0]) << 16 | int.Parse(parts[1]) << 8 | int.Parse(parts[2]);
        }

        private static void Log(string text)
        {
            lock (Console.Out)
            {
                Console.Out.WriteLine(text);
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// Reads the host's reports until it goes away. A new host connection replaces the last.
        /// </summary>
        public void Serve(TcpClient client)
        {
            Stream stream = client.GetStream();
            lock (sync)
            {
                host = stream;
            }
            Log("host connected");
            byte[] report = new byte[ReportLength];
            try
            {
                while (true)
                {
                    int read = 0;
                    while (read < ReportLength)
                    {
                        int count = stream.Read(report, read, ReportLength - read);
                        if (count <= 0)
                        {
                            throw new EndOfStreamException();
                        }
                        read += count;
                    }
                    lock (sync)
                    {
                        OnHostReport(report);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (sync)
            {
                if (host == stream)
                {
                    host = null;
                }
            }
            client.Close();
            Log("host disconnected");
        }

        private void Send(byte code, params byte[] payload)
        {
            byte[] report = new byte[ReportLength];
            report[1] = (byte)(payload.Length + 1);
            report[2] = code;
            Array.Copy(payload, 0, report, 3, payload.Length);
            lock (sync)
            {
                if (host != null)
                {
                    host.Write(report, 0, ReportLength);
                    host.Flush();
                }
            }
        }

        private static byte[] BigEndian(uint value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private void OnHostReport(byte[] report)
        {
            byte code = report[2];
            int length = report[1];

            // While in the boot sector every report is a firmware packet, confirmed by echoing
            // its bytes 3 to 6.
            if (sector == SectorBoot && code != 1)
            {
                Send(19, report[3], report[4], report[5], report[6]);
                return;
            }

            switch (code)
            {
                case 1:
                    sector = report[3];
                    Log("sector " + sector);
                    break;
                case 200:
                    Send(235, 0, 0, 0, (byte)mac, (byte)(mac >> 8), (byte)(mac >> 16), (byte)(mac >> 24),
                        (byte)(firmware >> 16), (byte)(firmware >> 8), (byte)firmware);
                    break;
                case 198:
                    name = System.Text.Encoding.ASCII.GetString(report, 3, 8);
                    Log("name " + name.TrimEnd());
                    break;
                case 128:
                    Log("mode " + report[3]);
                    Send(160, report[3]);
                    break;
                case 202:
                    if (length > 1)
                    {
                        channel = report[3];
                    }
                    else
                    {
                        channel = (byte)((channel + 7) % 80);
                    }
                    Log("channel " + channel);
                    Send(238, channel);
                    break;
                case 197:
                    session = (byte)(session % 255 + 1);
                    Log("session " + session);
                    Send(233, session);
                    break;
                case 193:
                    OnRegister(report);
                    break;
                case 194:
                    ushort id = (ushort)(report[3] | report[4] << 8);
                    broadcasts[id] = Slice(report, 5, length - 3);
                    break;
                case 192:
                    Log("paint " + report[4] + " mode " + report[3] + " bytes " + (length - 4) + " broadcasts " + broadcasts.Count);
                    break;
                default:
                    break;
            }
        }

        private static byte[] Slice(byte[] report, int start, int count)
        {
            byte[] data = new byte[Math.Max(0, count)];
            Array.Copy(report, start, data, 0, data.Length);
            return data;
        }

        /// <summary>
        /// The host gives a handset its node id (or 0xFF to turn it away). The handset confirms
        /// and joins the current session.
        /// </summary>
        private void OnRegister(byte[] report)
        {
            byte id = report[3];
            uint handset = (uint)(report[4] << 24 | report[5] << 16 | report[6] << 8 | report[7]);
            byte[] macBytes = BigEndian(handset);
            if (id == 0xFF)
            {
                handsetIds.Remove(handset);
                Log("kicked " + handset.ToString("X8"));
                return;
            }
            handsetIds[handset] = id;
            Send(225, id, macBytes[0], macBytes[1], macBytes[2], macBytes[3]);
            Send(232, id);
            Log("joined " + handset.ToString("X8") + " " + id);
        }

        public void Command(string[] words)
        {
            lock (sync)
            {
                OnCommand(words);
            }
        }

        private void OnCommand(string[] words)
        {
            uint handset;
            if (words.Length < 2 || !uint.TryParse(words[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out handset))
            {
                Log("bad command");
                return;
            }
            byte[] macBytes = BigEndian(handset);
            switch (words[0])
            {
                case "join":
                    int version = words.Length > 2 ? ParseVersion(words[2]) : 0x020000;
                    Send(224, (byte)(version >> 16), (byte)(version >> 8), (byte)version, macBytes[0], macBytes[1], macBytes[2], macBytes[3]);
                    break;
                case "key":
                    byte id;
                    if (words.Length < 3 || !handsetIds.TryGetValue(handset, out id))
                    {
                        Log("unknown " + words[1]);
                        return;
                    }
                    Send(226, id, byte.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                default:
                    Log("bad command");
                    break;
            }
        }
    }
}
