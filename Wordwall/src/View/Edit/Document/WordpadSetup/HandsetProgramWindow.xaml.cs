/*
 * A borderless, draggable window that starts programming handsets as soon as it is constructed and
 * shows their progress in a list bound to the register's Wordpad players. ProgramHelper is
 * initialized first, because the target version it exposes is read immediately to build the
 * instruction message. Register changes are marshalled onto the UI thread, where the progress list
 * is re-read. Closing through either the OK button or the template's close button stops the
 * wordpads before the window closes.
 */
namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup {
	using System;
	using System.Windows;

	using System.Windows.Controls;
	using System.Windows.Media.Animation;
    using System.Windows.Input;
	using System.Windows.Threading;

    using MILATOR.Response.Wordpad.Interface.Firmware;

    using MILATOR.Wordwall.Application;
    using MILATOR.Wordwall.Application.Documents;

	using MILATOR.Wordwall.Core;
	using MILATOR.Wordwall.Core.Registers;

	using MILATOR.Wordwall.View.Play.Controls;
	using MILATOR.Wordwall.View.Toolbox.Threading;
	using MILATOR.Wordwall.View.Toolbox.UI;


	/// <summary>
	/// Window that handles firmware update and menu programming for handsets
	/// </summary>
	public partial class HandsetProgramWindow : Window {

        // Constructor
        public HandsetProgramWindow() {

            InitializeComponent();

            // Set up program helper
            ProgramHelper.Initialize();

            // Click and drag anywhere
            this.MouseDown += (sender, e) => { if (e.LeftButton == MouseButtonState.Pressed) DragMove(); };

            // Set main message
            var message = "This process will upgrade handset firmware to version {0}.\r\n\r\nSwitch on all handsets.  If they do not quickly connect, hold down both blue " +
                          "keys to reset them.  A green square will appear below as each handset is completed.";
            // The {0} placeholder is filled with the target firmware version as text, which relies
            // on ProgramHelper.Initialize having run above.
            MessageBlock.Text = message.Replace("{0}", ProgramHelper.ConvertVersionToText(ProgramHelper.HandsetResourceVersion));

            // Set window owner
            WordwallApp.AttachOwner(this);
            OkButton.Click += (s, e) => OnOkClick();

            // Monitor register
            Progress.ItemsSource = ClassManager.Register.WordpadPlayers;
            // The handler only refreshes a UI control, so it is dispatched to the main thread
            // whichever thread raises PlayersChanged.
            ClassManager.Register.PlayersChanged += (sender, e) => ThreadManager.DispatchToMain(() => OnPlayersChanged(), DispatcherPriority.Normal);

            // Start programming the handsets
            WordpadManager.StartProgrammingHandsets();
        }

        private void OnPlayersChanged() {
            // Refresh makes the list re-read the bound register collection so that newly completed
            // handsets appear.
            Progress.Items.Refresh();
        }

		// Binds to main Close button
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// The button is wired only when the applied template defines a part with this name;
			// otherwise the null check skips it.
			var bt = GetTemplateChild("Part_CloseButton") as Button;
			if (bt != null) bt.Click += (sender, e) => OnOkClick();
		}

		// Callback to ok button
		private void OnOkClick() {
			// The wordpads are stopped before Close so that programming ends along with the
			// window.
			WordpadManager.StopWordpads();
			Close();
		}
	}
}
