/*
 * Shows a list of menu commands and, when one is clicked, records which command it was, plays the
 * game menu sound and raises ButtonClicked. The contrast flag passed to the constructor is copied
 * onto each MenuButton as it loads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Sound;

#endregion

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    public partial class CustomToolbar : UserControl
    {
        private ISoundManager soundManager;
        public IMenuCommand Command { get; private set; }

        private readonly Boolean isPositiveContrast;

        public CustomToolbar(IEnumerable<IMenuCommand> commands, Boolean isPositiveContrast, ISoundManager soundManager)
        {
            this.InitializeComponent();

            this.MenuList.ItemsSource = commands;
            this.isPositiveContrast = isPositiveContrast;
            this.soundManager = soundManager;
        }

        private void OnMenuClick(Object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the command bound from MenuList's items.
            // Command is set even when nothing listens to ButtonClicked, but the sound plays only
            // when a handler is attached.
            this.Command = (IMenuCommand) ((FrameworkElement) sender).DataContext;
            if (this.ButtonClicked != null)
            {
                this.soundManager.Play(MILATOR.Wordwall.Core.Sound.SoundEnum.GameMenu, 1.0f, 0.5f);
                this.ButtonClicked(sender, e);
            }
        }

        private void OnMenuLoad(Object sender, RoutedEventArgs e)
        {
            MenuButton button = (MenuButton) sender;
            button.IsPositiveContrast = this.isPositiveContrast;
        }
        
        public event EventHandler ButtonClicked; 
    }
}
