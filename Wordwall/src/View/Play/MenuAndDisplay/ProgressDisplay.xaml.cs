/*
 * Routes display-progress game events to two ProgressBlock children. Display1 carries
 * high-priority messages, either permanent or temporary, and Display2 carries low-priority ones,
 * which always auto-hide. Clear empties and hides both blocks, and modes not listed are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    public partial class ProgressDisplay : UserControl
    {
        public ProgressDisplay()
        {
            InitializeComponent();
        }

        #region IMessenger Members

        public void OnGameEventDisplayProgress(string message, DisplayProgressEnum mode)
        {
            switch (mode)
            {
                case DisplayProgressEnum.Clear:
                    Display1.Message = string.Empty;
                    Display1.Hide();
                    Display2.Message = string.Empty;
                    Display2.Hide();
                    break;
                case DisplayProgressEnum.HighPriorityPermanent:
                    Display1.Message = message;
                    Display1.Show(true);
                    break;
                case DisplayProgressEnum.HighPriorityTemporary:
                    Display1.Message = message;
                    Display1.Show(false);
                    break;
                case DisplayProgressEnum.LowPriority:
                    Display2.Message = message;
                    Display2.Show(false);
                    break;
                default:
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Write-only. Sets both message texts to black for positive contrast and to white
        /// otherwise.
        /// </summary>
        public bool IsPositiveContrast
        {
            set
            {
                Display1.LayoutRoot.Foreground = value ? Brushes.Black : Brushes.White;
                Display2.LayoutRoot.Foreground = value ? Brushes.Black : Brushes.White;
            }
        }
    }
}
