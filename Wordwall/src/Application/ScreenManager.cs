using System;
using System.Windows;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// Where the play window goes. With an extended desktop (asked for in the system options and more
    /// than one screen attached) the game plays on screen 1, the primary one, or on screen 2 when
    /// switched; otherwise the play window is maximised on the primary screen.
    /// </summary>
    public static class ScreenManager
    {
        /// <summary>
        /// The "extended desktop" system option.
        /// </summary>
        public static bool IsExtendedRequested { get; set; }

        /// <summary>
        /// The "switched screens" system option: play on screen 2.
        /// </summary>
        public static bool IsSwitched { get; set; }

        /// <summary>
        /// True when an extended desktop is asked for and a second screen is attached.
        /// </summary>
        public static bool IsExtended
        {
            get
            {
                return IsExtendedRequested && System.Windows.Forms.Screen.AllScreens.Length > 1;
            }
        }

        /// <summary>
        /// The bounds of the play screen, in device independent units.
        /// </summary>
        public static Rect PlayScreenArea
        {
            get
            {
                System.Drawing.Rectangle bounds = PlayScreen.Bounds;
                double scaleX;
                double scaleY;
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    scaleX = 96.0 / graphics.DpiX;
                    scaleY = 96.0 / graphics.DpiY;
                }
                return new Rect(bounds.Left * scaleX, bounds.Top * scaleY, bounds.Width * scaleX, bounds.Height * scaleY);
            }
        }

        /// <summary>
        /// The size of the screen the game plays on, in device independent units.
        /// </summary>
        public static Size PlayScreenSize
        {
            get
            {
                if (IsExtended)
                {
                    return PlayScreenArea.Size;
                }
                return new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
            }
        }

        private static System.Windows.Forms.Screen PlayScreen
        {
            get
            {
                if (IsExtended && IsSwitched)
                {
                    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        if (!screen.Primary)
                        {
                            return screen;
                        }
                    }
                }
                return System.Windows.Forms.Screen.PrimaryScreen;
            }
        }
    }
}
