using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Pages;

namespace MILATOR.Response.Wordpad.Device
{
    /// <summary>
    /// One registered handset, known by its MAC address and given a node id by the interface.
    /// The paint ticker counts the paint packets sent since the handset last joined; while it is
    /// zero the next redraw opens a new paint session.
    /// </summary>
    public class WordpadDeviceNode : DeviceNode
    {
        private int paintTicker;
        private byte? joinedSession;

        public WordpadDeviceNode(uint macAddress, int firmware)
        {
            MacAddress = macAddress;
            Firmware = firmware;
        }

        public uint MacAddress { get; private set; }

        public int Firmware { get; set; }

        public RegistrationEnum Status { get; set; }

        public WordpadPage Page { get; set; }

        public WordpadPlayer WordpadPlayer
        {
            get { return Player as WordpadPlayer; }
        }

        public DataPacket[] StoredPackets { get; set; }

        public bool IsFirstPaint
        {
            get { return paintTicker == 0; }
        }

        public void ResetPaintTicker()
        {
            paintTicker = 0;
        }

        /// <summary>
        /// Steps back over the last paint packet, which the handset reports it has not received.
        /// </summary>
        public void RollBackPaintTicker()
        {
            if (paintTicker > 0)
            {
                paintTicker--;
            }
        }

        public void IncrementPaintTicker()
        {
            paintTicker++;
        }

        /// <summary>
        /// Records the session the handset joined. Returns true on its first join of that session.
        /// </summary>
        public bool JoinSession(byte session)
        {
            if (joinedSession == session)
            {
                return false;
            }
            joinedSession = session;
            return true;
        }
    }
}
