/*
 * Modal popup that shows an optional heading, body text and sign icon. OK or Enter closes it as
 * accepted, and Escape or the template's close button closes it as cancelled. Each text setter
 * collapses its block when the text is blank, so an empty row takes no space. The window can be
 * dragged by pressing the left button anywhere on it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using MILATOR.Wordwall.Application;


namespace MILATOR.Wordwall.View.Edit.Popup
{
    /// <summary>
    /// Interaction logic for ListWindow.xaml
    /// </summary>
    public partial class ListWindow : Window
    {

        public ListWindow()
        {
            InitializeComponent();

            this.MouseDown += (sender, e) =>
            {
                // DragMove requires the left button to be down, so the call is guarded by this
                // check.
                if (e.LeftButton == MouseButtonState.Pressed)
                    DragMove();
            };

            this.KeyDown += (sender, e) =>
            {
                // Enter and Return are the same key value in WPF, so either test matches. Setting
                // DialogResult to true reports acceptance to the ShowDialog caller.
                if (e.Key == Key.Enter || e.Key == Key.Return)
                {
                    DialogResult = true;
                    Close();
                }

                if (e.Key == Key.Escape)
                {
                    DialogResult = false;
                    Close();
                }
            };

            OkButton.Click += (sender, e) =>
            {
                DialogResult = true;
                Close();
            };

            this.Title = WordwallApp.WindowTitle;
            WordwallApp.AttachOwner(this);

        }


        public string Body
        {
            set
            {
                BodyBlock.Text = value;
                // Null, empty or whitespace-only text collapses the block instead of leaving a
                // blank line.
                BodyBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }

            get { return BodyBlock.Text; }
        }

        public string Heading
        {
            set
            {
                HeadingBlock.Text = value;
                HeadingBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;

            }
            get { return HeadingBlock.Text; }
        }

        public MessageEnum Icon
        {
            set
            {
                // None hides the image and drops its source. Any other member loads Signs/<member
                // name>.png from the assembly's resources, so each such member needs a matching
                // file.
                if (value == MessageEnum.None)
                {
                    ImageSign.Visibility = Visibility.Collapsed;
                    ImageSign.Source = null;
                    return;
                }

                ImageSign.Visibility = Visibility.Visible;
                string name = "/Wordwall;component/View/Edit/Resources/Images/Signs/" + value.ToString() + ".png";
                ImageSign.Source = new BitmapImage(new Uri(name, UriKind.RelativeOrAbsolute));
            }
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The handler is attached only if the applied template defines Part_CloseButton;
            // otherwise the lookup yields null and nothing is hooked up.
            var closeButton = this.GetTemplateChild("Part_CloseButton") as Button;

            if (closeButton != null)
                closeButton.Click += (sender, e) =>
                {
                    DialogResult = false;
                    Close();
                };
        }

    }
}
