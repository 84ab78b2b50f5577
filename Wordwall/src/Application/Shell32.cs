/*
 * Declares a sequential, ANSI-marshalled structure in the Windows shell file-information layout,
 * with fixed display-name and type-name buffers; it is protected, so only derived classes can use
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace MILATOR.Wordwall.Application
{
    public class Shell32
    {
        public const int MAX_PATH = 260;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        protected struct structSHFILEINFO
        {
            public IntPtr hIcon;
            public Int16 iIcon;
            public int dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }
    }
}
