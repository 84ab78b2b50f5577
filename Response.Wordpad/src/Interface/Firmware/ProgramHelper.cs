using System;
using MILATOR.Response.Wordpad.Properties;

namespace MILATOR.Response.Wordpad.Interface.Firmware
{
    /// <summary>
    /// Firmware versions and the packets that program receivers and handsets. A version is 24
    /// bits, major.minor.patch. A firmware image holds its version in three bytes, followed by the
    /// packets to send, each the 64 bytes after the report id.
    /// </summary>
    public static class ProgramHelper
    {
        private const int VersionLength = 3;
        private const int PacketDataLength = 64;

        private static byte[] handsetImage;
        private static byte[] receiverImage;

        /// <summary>
        /// The oldest receiver firmware the host protocol works with, 2.0.0.
        /// </summary>
        public static int RequiredReceiverVersion
        {
            get { return 0x020000; }
        }

        /// <summary>
        /// The version the connected receiver reported, or 0 before one has answered.
        /// </summary>
        public static int ReceiverDetectedVersion { get; set; }

        public static int ReceiverResourceVersion { get; private set; }

        public static int HandsetResourceVersion { get; private set; }

        public static int ReceiverPacketCount { get; private set; }

        public static int HandsetPacketCount { get; private set; }

        /// <summary>
        /// Loads the bundled firmware images, once.
        /// </summary>
        public static void Initialize()
        {
            if (handsetImage != null && receiverImage != null)
            {
                return;
            }

            handsetImage = Resources.handset;
            receiverImage = Resources.receiver;

            HandsetResourceVersion = GetImageVersion(handsetImage);
            ReceiverResourceVersion = GetImageVersion(receiverImage);
            HandsetPacketCount = GetImagePacketCount(handsetImage);
            ReceiverPacketCount = GetImagePacketCount(receiverImage);
        }

        /// <summary>
        /// Writes version 0x010203 as "1.2.3".
        /// </summary>
        public static string ConvertVersionToText(int version)
        {
            return string.Format("{0}.{1}.{2}", (version >> 16) & 0xFF, (version >> 8) & 0xFF, version & 0xFF);
        }

        /// <summary>
        /// Copies handset packet index into dest from its byte 1 on, leaving the report id. An
        /// image with no packets (the blank placeholder) copies nothing and leaves dest as it is.
        /// </summary>
        public static void GetHandsetPacketData(byte[] dest, int index)
        {
            Initialize();
            if (HandsetPacketCount == 0)
            {
                return;
            }
            Buffer.BlockCopy(handsetImage, VersionLength + index * PacketDataLength, dest, 1, PacketDataLength);
        }

        public static void GetReceiverPacketData(byte[] dest, int index)
        {
            Initialize();
            Buffer.BlockCopy(receiverImage, VersionLength + index * PacketDataLength, dest, 1, PacketDataLength);
        }

        private static int GetImageVersion(byte[] image)
        {
            if (image.Length < VersionLength)
            {
                return 0;
            }
            return image[0] << 16 | image[1] << 8 | image[2];
        }

        private static int GetImagePacketCount(byte[] image)
        {
            return Math.Max(0, image.Length - VersionLength) / PacketDataLength;
        }
    }
}
