using System;
using System.Runtime.InteropServices;

namespace MILATOR.Response.Wordpad.Device
{
    /// <summary>
    /// The device of a WM_DEVICECHANGE arrival or removal notice. lParam points to a
    /// DEV_BROADCAST_HDR; for a device interface notice the device path follows it.
    /// </summary>
    public class WmDeviceChangeEventArgs : EventArgs
    {
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        // dbcc_size, dbcc_devicetype and dbcc_reserved (3 DWORDs), then the class GUID.
        private const int DeviceTypeOffset = 4;
        private const int DeviceNameOffset = 12 + 16;

        public WmDeviceChangeEventArgs(IntPtr lParam)
        {
            if (lParam != IntPtr.Zero && Marshal.ReadInt32(lParam, DeviceTypeOffset) == DBT_DEVTYP_DEVICEINTERFACE)
            {
                DevicePath = Marshal.PtrToStringAuto(new IntPtr(lParam.ToInt64() + DeviceNameOffset));
            }
        }

        /// <summary>
        /// The path of the device interface that arrived or left, or null for other notices.
        /// </summary>
        public string DevicePath { get; private set; }
    }
}
