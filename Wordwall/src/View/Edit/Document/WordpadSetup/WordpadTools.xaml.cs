/*
 * A panel of buttons that send sleep, wake-up and reset commands to the wordpads through
 * WordpadManager. Reset runs only after the user confirms a warning, and it also clears the class
 * register. OnDeviceStatusChanged enables Sleep and Wake Up to match the reported status and
 * dispatches to the main thread only when that state changes.
 */
using System.Windows;
using System.Windows.Controls;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup
{
	/// <summary>
	/// Interaction logic for WordpadTools.xaml
	/// </summary>
	public partial class WordpadTools : UserControl
	{
		/// <summary>
		/// These are cached copies of the buttons' enabled state, both starting false. Each new
		/// status is compared against them to skip redundant UI updates.
		/// </summary>
		private bool sleepButtonEnable = false;
		private bool wakeUpButtonEnable = false;

		public WordpadTools()
		{
			InitializeComponent();

			SleepButton.Click += delegate(object s, RoutedEventArgs e)
			{
				WordpadManager.SleepWordpads();
			};

			WakeUpButton.Click += delegate(object s, RoutedEventArgs e)
			{
				WordpadManager.WakeUpWordpads();
			};

			ResetButton.Click += delegate(object s, RoutedEventArgs e)
			{
				bool? confirmation = WordwallApp.ShowMessage(MILATOR.Wordwall.Localization.Resources.WordpadCommandReset, MILATOR.Wordwall.Localization.Resources.WordpadMessageReset, MessageEnum.Warning, true);
				// The result is nullable, so only an explicit true proceeds. A false or null
				// result leaves the wordpads and the register untouched.
				if (confirmation == true)
				{
					WordpadManager.ResetWordpads();
					ClassManager.Register.Clear();
				}
			};
		}

		public void OnDeviceStatusChanged(WordpadStatusEnum newStatus)
		{
			// Sleep is enabled only while Active and Wake Up only while Sleeping; any other status
			// disables both.
			if (sleepButtonEnable != (newStatus == WordpadStatusEnum.Active) || wakeUpButtonEnable != (newStatus == WordpadStatusEnum.Sleeping))
			{
				// For example, from the initial false/false, an Active status sets Sleep on and
				// Wake Up off and dispatches once. A repeated Active then dispatches nothing.
				sleepButtonEnable = (newStatus == WordpadStatusEnum.Active);
				wakeUpButtonEnable = (newStatus == WordpadStatusEnum.Sleeping);
				// The buttons are set from the fields when the delegate runs, so a newer status
				// that arrives first takes effect.
				ThreadManager.DispatchToMain(delegate()
				{
					SleepButton.IsEnabled = sleepButtonEnable;
					WakeUpButton.IsEnabled = wakeUpButtonEnable;
				});
			}
		}
	}
}
