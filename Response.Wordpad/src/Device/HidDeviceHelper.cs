using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MILATOR.Response.Wordpad.Device
{
    /// <summary>
    /// Windows HID access: device arrival and removal notices for a window, and opening a HID
    /// device path as a stream of reports. Elsewhere the notices are not available and nothing is
    /// registered.
    /// </summary>
    public static class HidDeviceHelper
    {
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ_WRITE = 3;
        private const uint OPEN_EXISTING = 3;
        private const uint FILE_FLAG_OVERLAPPED = 0x40000000;

        /// <summary>
        /// The device interface class of HID devices.
        /// </summary>
        private static readonly Guid HidGuid = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

        [StructLayout(LayoutKind.Sequential)]
        private struct DevBroadcastDeviceInterface
        {
            public int Size;
            public int DeviceType;
            public int Reserved;
            public Guid ClassGuid;
            public short Name;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DevBroadcastDeviceInterface filter, int flags);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flags, IntPtr template);

        /// <summary>
        /// Asks Windows to send WM_DEVICECHANGE to the window whenever a HID device arrives or
        /// leaves. Returns the notification handle, or IntPtr.Zero where that is not available.
        /// </summary>
        public static IntPtr RegisterDeviceNotification(IntPtr hwnd)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return IntPtr.Zero;
            }

            DevBroadcastDeviceInterface filter = new DevBroadcastDeviceInterface();
            filter.Size = Marshal.SizeOf(filter);
            filter.DeviceType = DBT_DEVTYP_DEVICEINTERFACE;
            filter.ClassGuid = HidGuid;
            return RegisterDeviceNotification(hwnd, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        /// <summary>
        /// Opens a HID device path for reading and writing reports.
        /// </summary>
        public static Stream OpenDevice(string devicePath, int reportLength)
        {
            SafeFileHandle handle = CreateFile(devicePath, GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                throw new IOException("cannot open " + devicePath, Marshal.GetHRForLastWin32Error());
            }
            return new FileStream(handle, FileAccess.ReadWrite, reportLength, true);
        }
    }
}
