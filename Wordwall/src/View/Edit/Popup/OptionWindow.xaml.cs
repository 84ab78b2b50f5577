/*
 * Presents up to four choices, each a button with its label, and stores the picked number in
 * Result before closing: 1 to 4 for the buttons, 0 for the template's close button. ShowOptions
 * decides how many pairs appear, and pressing the left mouse button on the window drags it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Edit.Popup
{
	/// <summary>
	/// Interaction logic for OptionWindow.xaml
	/// </summary>
	public partial class OptionWindow : Window
	{
		public OptionWindow()
		{
			InitializeComponent();
			Title = WordwallApp.WindowTitle;

			MouseDown += (sender, e) =>
			{
				if (e.LeftButton == MouseButtonState.Pressed) DragMove();
			};

			Button1.Click += (sender, e) =>
			{
				Result = 1;
				Close();
			};
			Button2.Click += (sender, e) =>
			{
				Result = 2;
				Close();
			};
			Button3.Click += (sender, e) =>
			{
				Result = 3;
				Close();
			};
			Button4.Click += (sender, e) =>
			{
				Result = 4;
				Close();
			};

			WordwallApp.AttachOwner(this);
		}

		public void ShowOptions(int optionCount)
		{
			// Pair n shows only when optionCount is at least n, so optionCount 2 shows pairs 1 and
			// 2 and collapses 3 and 4. Zero or less hides all pairs, and more than four still
			// shows four.
			Button1.Visibility = (optionCount > 0) ? Visibility.Visible : Visibility.Collapsed;
			Label1.Visibility = (optionCount > 0) ? Visibility.Visible : Visibility.Collapsed;

			Button2.Visibility = (optionCount > 1) ? Visibility.Visible : Visibility.Collapsed;
			Label2.Visibility = (optionCount > 1) ? Visibility.Visible : Visibility.Collapsed;

			Button3.Visibility = (optionCount > 2) ? Visibility.Visible : Visibility.Collapsed;
			Label3.Visibility = (optionCount > 2) ? Visibility.Visible : Visibility.Collapsed;

			Button4.Visibility = (optionCount > 3) ? Visibility.Visible : Visibility.Collapsed;
			Label4.Visibility = (optionCount > 3) ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Starts at 0 and changes only in the click handlers, so a window closed some other way
		/// leaves it at 0.
		/// </summary>
		public int Result { get; set; }

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			var closeButton = GetTemplateChild("Part_CloseButton") as Button;
			if (closeButton != null)
			{
				closeButton.Click += (sender, e) =>
				{
					Result = 0;
					Close();
				};
			}
		}
	}
}
