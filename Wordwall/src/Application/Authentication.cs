using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// Asks the user for the user name and password that a web proxy requires (HTTP 407), with the
    /// Windows credential dialog.
    /// </summary>
    public static class Authentication
    {
        /// <summary>
        /// Sizes in characters. Each is used both as the StringBuilder capacity and as the limit
        /// given to the dialog, so the two agree.
        /// </summary>
        private const int MaxUserName = 513;
        private const int MaxPassword = 256;
        private const int CREDUI_FLAGS_GENERIC_CREDENTIALS = 0x40000;
        private const int CREDUI_FLAGS_ALWAYS_SHOW_UI = 0x80;
        private const int CREDUI_FLAGS_DO_NOT_PERSIST = 0x2;
        private const int CREDUI_FLAGS_EXCLUDE_CERTIFICATES = 0x8;
        private const int NO_ERROR = 0;

        /// <summary>
        /// Field order and the Unicode charset must match the native structure the dialog reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDUI_INFO
        {
            public int cbSize;
            public IntPtr hwndParent;
            public string pszMessageText;
            public string pszCaptionText;
            public IntPtr hbmBanner;
        }

        [DllImport("credui.dll", CharSet = CharSet.Unicode)]
        private static extern int CredUIPromptForCredentials(ref CREDUI_INFO creditUR, string targetName, IntPtr reserved1, int iError, StringBuilder userName, int maxUserName, StringBuilder password, int maxPassword, [MarshalAs(UnmanagedType.Bool)] ref bool pfSave, int flags);

        /// <summary>
        /// Shows the dialog; false when the user cancels it or it cannot be shown.
        /// </summary>
        public static bool PromptForPassword(out string userName, out string password)
        {
            userName = null;
            password = null;

            CREDUI_INFO info = new CREDUI_INFO();
            // cbSize must hold the marshalled size of this struct before the call.
            info.cbSize = Marshal.SizeOf(info);
            info.pszCaptionText = "Wordwall";
            info.pszMessageText = "Your proxy server needs a user name and password.";

            StringBuilder user = new StringBuilder(MaxUserName);
            StringBuilder pass = new StringBuilder(MaxPassword);
            // The dialog is asked not to store the credentials, and save is not read afterwards.
            bool save = false;
            try
            {
                int result = CredUIPromptForCredentials(ref info, "Proxy", IntPtr.Zero, 0, user, MaxUserName, pass, MaxPassword, ref save,
                    CREDUI_FLAGS_GENERIC_CREDENTIALS | CREDUI_FLAGS_ALWAYS_SHOW_UI | CREDUI_FLAGS_DO_NOT_PERSIST | CREDUI_FLAGS_EXCLUDE_CERTIFICATES);
                // Any non-zero result, including the user cancelling, leaves both outs null.
                if (result != NO_ERROR)
                {
                    return false;
                }
            }
            catch (DllNotFoundException)
            {
                return false;
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }

            userName = user.ToString();
            password = pass.ToString();
            return true;
        }
    }
}
