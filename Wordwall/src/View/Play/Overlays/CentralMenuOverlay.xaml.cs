using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.View.Play.Overlays
{
	/// <summary>
	/// A menu in the middle of the screen: a title and one button per command. Choosing a command
	/// closes it with Command set; closing it otherwise leaves Command null.
	/// </summary>
	public partial class CentralMenuOverlay : OverlayControl
	{
		public CentralMenuOverlay(string title, List<IMenuCommand> commands)
		{
			InitializeComponent();

			TitleText.Text = title;
			TitleText.Visibility = title == null ? Visibility.Collapsed : Visibility.Visible;

			if (commands != null)
			{
				foreach (IMenuCommand command in commands)
				{
					var button = new Button { FontSize = 24, Margin = new Thickness(0, 4, 0, 4), Padding = new Thickness(16, 8, 16, 8) };

					// A command with no name is a disabled separator, as in the corner menu.
					if (command.Name == null)
					{
						button.Content = "────────";
						button.IsEnabled = false;
					}
					else
					{
						button.Content = command.FunctionKey == 0 ? command.Name : command.Name + "   F" + command.FunctionKey;
						button.IsEnabled = command.IsEnabled;
						IMenuCommand chosen = command;
						button.Click += (s, e) =>
						{
							Command = chosen;
							Hide(true);
						};
					}

					MenuPanel.Children.Add(button);
				}
			}
		}

		public IMenuCommand Command { get; private set; }
	}
}
