using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    /// <summary>
    /// Shows the game's timer as minutes and seconds.
    /// </summary>
    public partial class PlayTimer : UserControl
    {
        public PlayTimer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the seconds as m:ss; a negative value hides the timer.
        /// </summary>
        public void OnGameEventTimerChanged(int totalSeconds)
        {
            if (totalSeconds < 0)
            {
                Visibility = Visibility.Hidden;
                return;
            }

            TimeText.Text = string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}", totalSeconds / 60, totalSeconds % 60);
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Write-only. True gives black text, for light backgrounds; false gives white text.
        /// </summary>
        public bool IsPositiveContrast
        {
            set { TimeText.Foreground = value ? Brushes.Black : Brushes.White; }
        }
    }
}
