/*
 * A modal text prompt with an optional heading, body text and sign image above an input box. Enter
 * or the OK button closes with DialogResult true, and Escape or the template's close button closes
 * with false, after which the caller reads Text. Callers set Heading, Body, Text and Icon, and may
 * call SetMultiline, before showing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Edit.Popup
{
	/// <summary>
	/// Interaction logic for PromptWindow.xaml
	/// </summary>
	public partial class PromptWindow : Window
	{
		public PromptWindow()
		{
			InitializeComponent();

			MouseDown += (sender, e) =>
			{
				if (e.LeftButton == MouseButtonState.Pressed) DragMove();
			};

			KeyDown += (sender, e) =>
			{
				if (e.Key == Key.Enter || e.Key == Key.Enter)
				{
					this.DialogResult = true;
					Close();
				}

				if (e.Key == Key.Escape)
				{
					this.DialogResult = false;
					Close();
				}
			};

			OkButton.Click += (sender, e) =>
			{
				this.DialogResult = true;
				Close();
			};

			this.Loaded += (sender, e) =>
			{
				// Give the textbox focus when the window opens.
				Input.Focus();

				// Move the cursor to the end of the text in the textbox.
				Input.CaretIndex = Input.Text.Length;
			};

			Title = WordwallApp.WindowTitle;
			WordwallApp.AttachOwner(this);
		}

		public void SetMultiline()
		{
			// Turns the input into a 100-unit-high wrapping box that accepts Return as a new line,
			// with its text aligned to the top.
			Input.Height = 100;
			Input.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
			Input.AcceptsReturn = true;
			Input.TextWrapping = TextWrapping.Wrap;
			Input.VerticalContentAlignment = VerticalAlignment.Top;
		}

		public string Body
		{
			get { return BodyBlock.Text; }
			set
			{
				BodyBlock.Text = value;
				// Null, empty or whitespace-only text collapses the block so it takes no space in
				// the layout; Heading follows the same rule.
				BodyBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		public string Heading
		{
			get { return HeadingBlock.Text; }
			set
			{
				HeadingBlock.Text = value;
				HeadingBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		public string Text
		{
			get { return Input.Text; }
			set
			{
				Input.Text = value;
			}
		}

		public MessageEnum Icon
		{
			set
			{
				// None hides the image and clears any earlier source.
				if (value == MessageEnum.None)
				{
					ImageSign.Visibility = System.Windows.Visibility.Collapsed;
					ImageSign.Source = null;
					return;
				}
				ImageSign.Visibility = System.Windows.Visibility.Visible;
				// Any other value loads a PNG named after the enum member from the Signs folder of
				// the Wordwall assembly; for example, Stop loads .../Signs/Stop.png.
				var name = "/Wordwall;component/View/Edit/Resources/Images/Signs/" + value.ToString() + ".png";
				ImageSign.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(name, System.UriKind.RelativeOrAbsolute));
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			var closeButton = GetTemplateChild("Part_CloseButton") as Button;
			if (closeButton != null)
			{
				closeButton.Click += (sender, e) =>
				{
					this.DialogResult = false;
					Close();
				};
			}
		}
	}
}
