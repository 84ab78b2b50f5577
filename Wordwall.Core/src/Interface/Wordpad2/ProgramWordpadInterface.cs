/*
 * Sends firmware data packets, both to handsets and to the receiver. ProgressEventArgs carries a
 * count of packets done and a total. Handset packets go out one per call, with no reply checked.
 * Receiver programming is one blocking loop that sends each packet and waits for an echo before
 * moving on. It raises ProgramReceiverProgress after each accepted packet, and
 * AbortProgramReceiver can stop it.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Firmware;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    /// <summary>
    /// Progress is the number of receiver packets accepted so far, and Total is
    /// ProgramHelper.ReceiverPacketCount.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
		public ProgressEventArgs(int progress, int total)
		{
			this.Progress = progress;
			this.Total = total;
		}
		public int Progress { get; private set; }
		public int Total { get; set; }
	}
	public class ProgramWordpadInterface : WordwallWordpadInterface
    {
        public ProgressEventHandler ProgramReceiverProgress;
		/// <summary>
		/// Because this index is static, every instance shares one position in the handset packet
		/// cycle.
		/// </summary>
		private static int handsetPacketIndex;
        private int receiverPacketTimeOut = 100;
		private bool abortProgramReceiver;
		/// <summary>
		/// One 65-byte packet is reused for every send, and each send overwrites its Data.
		/// </summary>
		DataPacket packet = new DataPacket(65, true);
        protected override void CreatePageIndependentInterfaceUnits()
        {
        }
        public void SendNextProgramHandset()
        {
            ProgramHelper.GetHandsetPacketData(packet.Data, handsetPacketIndex);
            InvokeOutDataPacket(packet, true, false);
            handsetPacketIndex++;
            // The index wraps to 0, so with a count of 3 calls send packets 0, 1, 2, 0 and so on.
            if (handsetPacketIndex >= ProgramHelper.HandsetPacketCount)
            {
                handsetPacketIndex = 0;
            }
        }
        public void SendReceiverWakeUp()
        {
            SendSectorPacket(SectorEnum.AnyHandset);
            SendModePacket(ModeEnum.Addressing);
        }
        public void AbortProgramReceiver()
        {
			abortProgramReceiver = true;
		}
        /// <summary>
        /// Blocks until all receiver packets are echoed or an abort is seen. The same index is
        /// retried for as long as replies fail.
        /// </summary>
        public void StartProgramReceiver(WordpadDeviceManager deviceManager)
        {
			abortProgramReceiver = false;
            ProgramHelper.Initialize();
            SendSectorPacket(SectorEnum.Boot);
            // After each boot sector packet the loop waits 25 ms before it sends data.
            System.Threading.Thread.Sleep(25);
            int index = 0;
            while (index < ProgramHelper.ReceiverPacketCount)
            {
				// The flag is checked once per pass, so a handshake already in progress is allowed
				// to finish first.
				if(abortProgramReceiver)
				{
					return;
				}
                if (base.Device.Status == WordpadStatusEnum.Disconnected)
                {
                    deviceManager.TryConnection();
                }
                ProgramHelper.GetReceiverPacketData(packet.Data, index);
                DataPacket inPacket = base.InvokeOutDataPacketHandshake(packet, 19, 2, receiverPacketTimeOut);
                // A reply counts as accepted only when it is non-null and bytes 3 to 6 match the
                // packet that was sent.
                if (inPacket != null && inPacket.Data[3] == packet.Data[3] && inPacket.Data[4] == packet.Data[4] && inPacket.Data[5] == packet.Data[5] && inPacket.Data[6] == packet.Data[6])
                {
                    index++;
                    if (ProgramReceiverProgress != null)
                    {
                        // This is raised after the increment, so the first accepted packet reports
                        // 1 of ReceiverPacketCount.
                        ProgramReceiverProgress(this, new ProgressEventArgs(index, ProgramHelper.ReceiverPacketCount));
                    }
                }
                else
                {
                    // On failure the boot sector is sent again and the loop tries the same index
                    // once more.
                    SendSectorPacket(SectorEnum.Boot);
                    System.Threading.Thread.Sleep(25);
                }
            }
        }
    }
}
