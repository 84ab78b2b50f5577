/*
 * Supplies the byte-level IPv4 helpers that the device's network scan uses, along with Network,
 * the record that describes one usable adapter address and the broadcast target derived for it.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace MILATOR.Response.Webgame.Device.Offline
{
    public static class NetworkHelper
    {
        public static string ConvertBytesToString(byte[] barray)
        {
            string s = string.Empty;
            foreach (byte b in barray)
            {
                if (s != string.Empty)
                {
                    s += ".";
                }
                s += b.ToString();
            }
            return s;
        }

        public static byte[] ApplyMask(byte[] ip, byte[] mask)
        {
            int length = Math.Min(ip.Length, mask.Length);
            byte[] data = new byte[length];
            for (int i = 0; i < length; i++)
            {
                data[i] = (byte)(ip[i] & mask[i]);
            }
            return data;
        }
    }

    public class Network
    {
        public override string ToString()
        {
            return Description;
        }
        public string DeviceId { get; set; }
        public string IpAddress { get; set; }
        public byte[] Broadcast { get; set; }
        public string Description { get; set; }
        public string NetworkPrefix { get; set; }
        public long RankScore { get; set; }
    }
}
