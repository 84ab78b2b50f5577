/*
 * Lists the registered wordpad players with an empty-state element shown when there are none, and
 * refreshes both whenever the register reports a player change. Each row's checkbox blocks or
 * unblocks the player bound to that row.
 */
using System.Windows;
using System.Windows.Controls;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Document.WordpadSetup
{
	/// <summary>
	/// Interaction logic for RegisteredPlayersBox.xaml
	/// </summary>
	public partial class RegisteredPlayersBox : UserControl
	{
		public RegisteredPlayersBox()
		{
			InitializeComponent();

			PlayerList.ItemsSource = ClassManager.Register.WordpadPlayers;
			PlayersEmpty.Visibility = ClassManager.Register.WordpadPlayers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

			// Handling is dispatched to the main thread before any control is touched.
			ClassManager.Register.PlayersChanged += delegate {
				ThreadManager.DispatchToMain(() => OnPlayersChanged());
			};
		}

		private void OnPlayersChanged()
		{
			// Re-reads the same collection instance assigned in the constructor.
			PlayerList.Items.Refresh();
			PlayersEmpty.Visibility = ClassManager.Register.WordpadPlayers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Handlers are attached as each row's checkbox loads and find their player through the
		/// row's DataContext.
		/// </summary>
		private void OnBlockCheckLoaded(object sender, RoutedEventArgs args)
		{
			CheckBox check = sender as CheckBox;
			check.Checked += delegate(object s, RoutedEventArgs e) {
				WordpadPlayer player = (s as FrameworkElement).DataContext as WordpadPlayer;
				WordpadManager.BlockPlayer(player);
			};
			check.Unchecked += delegate(object s, RoutedEventArgs e) {
				WordpadPlayer player = (s as FrameworkElement).DataContext as WordpadPlayer;
				WordpadManager.UnblockPlayer(player);
			};
		}
	}
}
