/*
 * Hosts the game list and filter buttons used by GamePage, and disables the list item of any game
 * whose IsValid is false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public partial class GameRulesBox : UserControl
    {
#region Construction

        public GameRulesBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps the loaded template element, through its DataContext, back to its ListBoxItem, so
        /// an invalid game is listed but cannot be selected.
        /// </summary>
        private void OnGameItemLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            WordwallGame game = (WordwallGame)element.DataContext;
            ListBoxItem item = (ListBoxItem)GameList.ItemContainerGenerator.ContainerFromItem(game);
            item.IsEnabled = game.IsValid;
        }

        #endregion
    }
}
