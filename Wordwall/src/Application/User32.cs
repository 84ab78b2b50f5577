/*
 * Imports Win32 functions to join and leave the clipboard viewer chain, where SetClipboardViewer
 * returns the next window in the chain, and SendMessage to pass window messages to another window.
 */
using System.Runtime.InteropServices;

namespace MILATOR.Wordwall.Application
{
    public class User32
    {
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern System.IntPtr SetClipboardViewer(System.IntPtr hWnd);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool ChangeClipboardChain(System.IntPtr hWndRemove, System.IntPtr hWndNewNext);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(System.IntPtr hwnd, int wMsg, System.IntPtr wParam, System.IntPtr lParam);
    }


}
