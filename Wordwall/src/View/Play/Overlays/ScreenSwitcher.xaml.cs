using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Play.Overlays
{
    public partial class ScreenSwitcher : UserControl
    {
        public ScreenSwitcher()
        {
            InitializeComponent();

            Screen1Button.Click += (s, e) =>
            {
                ScreenManager.IsSwitched = false;
                UpdateScreenButtons();
                MovePlayWindow();
            };

            Screen2Button.Click += (s, e) =>
            {
                ScreenManager.IsSwitched = true;
                UpdateScreenButtons();
                MovePlayWindow();
            };

            UpdateScreenButtons();
        }
        
        public bool IsPositiveContrast { set {  Screen1Button.IsPositiveContrast = Screen2Button.IsPositiveContrast = value; } }

        // *** SYSTEM ***

        /// <summary>
        /// The play screen is chosen when the play window is built, so the game is resumed in a new
        /// window on the chosen screen and the old window is closed without stopping the game.
        /// </summary>
        private void MovePlayWindow()
        {
            var oldWindow = WordwallApp.ThePlayWindow;
            if (oldWindow == null)
                return;

            oldWindow.DontStopGameOnClose = true;
            GameManager.Resume();
            if (WordwallApp.ThePlayWindow != oldWindow)
                oldWindow.Close();
            else
                oldWindow.DontStopGameOnClose = false;
        }

        private void UpdateScreenButtons()
        {
            // Hidden rather than Collapsed keeps the space reserved, so the menu below does not
            // shift when a second screen is attached or removed.
            ScreenButtonContainer.Visibility = ScreenManager.IsExtended ? Visibility.Visible : Visibility.Hidden;

            // Only the button for the screen not currently in use is enabled.
            Screen1Button.IsEnabled = ScreenManager.IsSwitched;
            Screen2Button.IsEnabled = !ScreenManager.IsSwitched;
        }
    }
}
