/*
 * Gathers the Win32 constants, structure layouts and user32 imports a window hook needs to read
 * these messages without interop code of its own. A message's lParam is read into a MINMAXINFO
 * through PtrToStructure, coordinates packed into one value are split by SignedLOWORD and
 * SignedHIWORD, and a monitor's bounds come from MonitorFromWindow followed by GetMonitorInfo. The
 * structures use sequential layout, so their field order must match the native one; reordering or
 * adding a field breaks the marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace MILATOR.Wordwall.View.Edit.Main
{
    /// <summary>
    /// The user32 messages, structures and functions the main window's own chrome uses: the maximised
    /// size (WM_GETMINMAXINFO), the minimum size while dragging (WM_SIZING), the resize grippers
    /// (WM_NCHITTEST) and USB arrival and removal (WM_DEVICECHANGE).
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_GETMINMAXINFO = 0x0024;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_SIZING = 0x0214;
        public const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// DBT_DEVICEARRIVAL and DBT_DEVICEREMOVECOMPLETE, the wParam of WM_DEVICECHANGE.
        /// </summary>
        public const int DEVICEARRIVAL = 0x8000;
        public const int DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Makes MonitorFromWindow return the monitor nearest the window, rather than none, when
        /// the window lies on no monitor.
        /// </summary>
        public const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        /// <summary>
        /// Returned from WM_NCHITTEST so that the system treats the point as that resize edge or
        /// corner; these values are the Win32 hit-test codes.
        /// </summary>
        public const int HTLEFT = 10;
        public const int HTRIGHT = 11;
        public const int HTTOP = 12;
        public const int HTTOPLEFT = 13;
        public const int HTTOPRIGHT = 14;
        public const int HTBOTTOM = 15;
        public const int HTBOTTOMLEFT = 16;
        public const int HTBOTTOMRIGHT = 17;

        /// <summary>
        /// The edge or corner being dragged, the wParam of WM_SIZING (WMSZ_*).
        /// </summary>
        public enum SizingWindowSide
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8
        }

        /// <summary>
        /// A point passed by reference to ClientToScreen, so it is a class.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class POINT
        {
            public int x;
            public int y;

            public POINT()
            {
            }

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// A point held inside MINMAXINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINTSTRUCT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            /// <summary>
            /// The order is reserved, maximised size, maximised position, minimum tracking size,
            /// then maximum tracking size, as in the native MINMAXINFO.
            /// </summary>
            public POINTSTRUCT ptReserved;
            public POINTSTRUCT ptMaxSize;
            public POINTSTRUCT ptMaxPosition;
            public POINTSTRUCT ptMinTrackSize;
            public POINTSTRUCT ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MONITORINFO
        {
            /// <summary>
            /// GetMonitorInfo reads cbSize to tell which structure it was given, so it is set here;
            /// with no strings, SizeOf gives 40 bytes (4 + 16 + 16 + 4).
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
        }

        public static object PtrToStructure(IntPtr lParam, Type type)
        {
            return Marshal.PtrToStructure(lParam, type);
        }

        /// <summary>
        /// Example: an lParam of 0xFFF60064 gives 0x0064 = 100 here and 0xFFF6 = -10 from
        /// SignedHIWORD. The short cast keeps coordinates negative on monitors left of or above the
        /// primary one, and ToInt64 avoids overflow on 64-bit handles.
        /// </summary>
        public static int SignedLOWORD(IntPtr value)
        {
            return (short)(value.ToInt64() & 0xFFFF);
        }

        public static int SignedHIWORD(IntPtr value)
        {
            return (short)((value.ToInt64() >> 16) & 0xFFFF);
        }

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetMonitorInfo(IntPtr monitor, [In, Out] MONITORINFO info);

        /// <summary>
        /// Fills rect with the client area; left and top are 0, so right and bottom are its width
        /// and height.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetClientRect(HandleRef handle, ref RECT rect);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ClientToScreen(HandleRef handle, [In, Out] POINT point);
    }
}
