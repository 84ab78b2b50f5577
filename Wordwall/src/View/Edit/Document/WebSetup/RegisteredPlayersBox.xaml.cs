/*
 * Lists the register's web game players, shows a placeholder only while that list is empty, and
 * updates both each time the register raises PlayersChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ClassManager = MILATOR.Wordwall.Application.ClassManager;
using MILATOR.Wordwall.View.Edit.Controls.ItemBoxes;
using MILATOR.Wordwall.View.Toolbox.Converters;
using MILATOR.Wordwall.View.Toolbox.UI;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Document.WebSetup
{
    /// <summary>
    /// Interaction logic for RegisteredPlayersBox.xaml
    /// </summary>
    public partial class RegisteredPlayersBox : UserControl
    {
        public RegisteredPlayersBox()
        {
            InitializeComponent();
            PlayerList.ItemsSource = ClassManager.Register.WebgamePlayers;
            PlayersEmpty.Visibility = ClassManager.Register.WebgamePlayers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            // The update is queued through ThreadManager.DispatchToMain at Normal priority rather
            // than run inside the event handler, so the list and placeholder are touched from the
            // main thread.
            ClassManager.Register.PlayersChanged += (sender, e) => ThreadManager.DispatchToMain(() => OnPlayersChanged(), System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void OnPlayersChanged()
        {
            // Refresh makes the list re-read WebgamePlayers, so changes reported through
            // PlayersChanged still show.
            PlayerList.Items.Refresh();
            PlayersEmpty.Visibility = ClassManager.Register.WebgamePlayers.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
