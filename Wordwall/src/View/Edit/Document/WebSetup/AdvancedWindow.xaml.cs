/*
 * Shows a draggable dialog for choosing between a local and an internet session, and keeps the two
 * mode toggles, the subnet list and the default-port control consistent with that choice. The
 * constructor, the images and the toggles' check events all set the mode through Select. Select
 * records a change whenever the chosen mode differs from WebgameManager.IsLocal. When players are
 * registered, OK asks before a mode change and either clears the register or reverts the choice.
 * The template close button discards changes, and IsLocal and HasChanged expose the result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace MILATOR.Wordwall.View.Edit.Document.WebSetup
{
    public partial class AdvancedWindow : Window
    {

        #region Private Variables

        /// <summary>
        /// Set by Select on a mode that differs from the manager's, or by a click on the subnet
        /// list or default-port control. Only a declined restart or the template close button
        /// clears it, so choosing internet and then local again still reports a change.
        /// </summary>
        private bool hasChanged;

        #endregion

        #region Constructors

        public AdvancedWindow()
        {
            InitializeComponent();
            Application.WordwallApp.AttachOwner(this);

            // The toggles start from the manager's current mode, so this call leaves hasChanged
            // unset.
            Select(Application.WebgameManager.IsLocal);

            // Edit
            hasChanged = false;

            // window events
            MouseDown += delegate(object sender, MouseButtonEventArgs e)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }
            };

            // button events

            OkButton.Click += delegate(object s, RoutedEventArgs e) 
            {
                // The prompt appears only when players exist and the chosen mode differs;
                // otherwise the window closes with nothing cleared.
                if (Application.ClassManager.Register.Players.Count > 0 && Application.WebgameManager.IsLocal != IsLocal)
                {
                    bool? restart = Application.WordwallApp.ShowMessage(
                        Localization.Resources.WebgameMessageSessionRestartTitle,
                        Localization.Resources.WebgameMessageSessionRestartBody,
                        MILATOR.Wordwall.View.Edit.Popup.MessageEnum.Warning, true, false, null);

                    // ShowMessage returns a nullable bool, so a null result is treated the same as
                    // a refusal.
                    if (restart == true)
                    {
                        Application.ClassManager.Register.Clear();
                    }
                    else
                    {
                        // Select with the manager's own mode does not clear the flag, so it is
                        // reset explicitly; this also drops any subnet or port edits.
                        Select(Application.WebgameManager.IsLocal);
                        hasChanged = false;
                    }
                }
                Close();
            };

            // internet events

            InternetImage.MouseDown += delegate(object s, MouseButtonEventArgs e) { Select(false); };
            // Select sets both toggles, which raises these handlers again; the loop settles
            // because setting an unchanged IsChecked raises no further event.
            Internet.Checked += delegate(object s, RoutedEventArgs e) { Select(false); };
            Internet.Unchecked += delegate(object s, RoutedEventArgs e) { Select(true); };

            // local events

            LocalImage.MouseDown += delegate(object s, MouseButtonEventArgs e) { Select(true); };
            Local.Checked += delegate(object s, RoutedEventArgs e) { Select(true); };
            Local.Unchecked += delegate(object s, RoutedEventArgs e) { Select(false); };
            SubNetworkList.MouseDown += delegate(object s, MouseButtonEventArgs e) { hasChanged = true; };
            DefaultPort.Click += delegate(object s, RoutedEventArgs e) { hasChanged = true; };            
        }
  
        #endregion

        #region Public Methods
        
        #region Select

        public void Select(bool isLocal)
        {
            // Example: with manager IsLocal true, Select(false) sets the flag, and a later
            // Select(true) leaves it set.
            if (isLocal != Application.WebgameManager.IsLocal) hasChanged = true;

            Internet.IsChecked = !isLocal;
            Local.IsChecked = isLocal;
            SubNetworkList.IsEnabled = isLocal;
            DefaultPort.IsEnabled = isLocal;
        }

        #endregion

        #region IsLocal

        public bool IsLocal
        {
            get
            {
                // IsChecked is nullable, and a null state counts as internet mode.
                return Local.IsChecked == true;
            }
        }
        #endregion

        #region HasChanged

        public bool HasChanged
        {
            get
            {
                return hasChanged;
            }
        }

        #endregion

        #region OnApplyTemplate

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Close 
            Button closeButton = GetTemplateChild("Part_CloseButton") as Button;

            if (closeButton != null)
            {
                // Clearing the flag makes HasChanged report false after the window is closed this
                // way.
                closeButton.Click += delegate(object sender, RoutedEventArgs e)
                {
                    hasChanged = false;

                    this.Close();
                };
            }
        }
        #endregion
        #endregion
    }
}
