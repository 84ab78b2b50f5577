/*
 * Modal message box that shows a heading, body, icon and optional error details, and reports the
 * answer through YesNoCancelResult. The result is true for OK or Yes, false for No, and null for
 * Escape or the template close button. The IsYesNo setter switches between a single OK button and
 * a Yes/No pair, and the key handler checks it to decide which keys answer. Keyboard answers
 * restyle the chosen button as pressed and close through DelayedClose, while mouse clicks close at
 * once. Details, when set, can be copied to the clipboard or written to a temp file and opened.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

using MILATOR.Wordwall.View.Toolbox.Threading;

using MILATOR.Wordwall.Application;
using System.Windows.Shapes;
using System.Threading;

namespace MILATOR.Wordwall.View.Edit.Popup
{
    /// <summary>
    /// Interaction logic for MessageWindow.xaml
    /// </summary>
    public partial class MessageWindow : Window
    {
        /// <summary>
        /// Read once by the static constructor and substituted for the [KEY] placeholder in every
        /// non-null Body.
        /// </summary>
        static string licenceKey;

        string details;
        string helpUrl;
        bool isYesNo;

        static MessageWindow()
        {
            // get AppKey
            licenceKey = SettingsManager.AppKey;
        }

        public MessageWindow()
        {
            InitializeComponent();

            this.MouseDown += (sender, e) =>
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                    DragMove();
            };

            this.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    // Escape gives a null result, which callers treat as cancelled; it is tested
                    // before the Yes/No and Enter keys.
                    DialogResult = YesNoCancelResult = null;
                    Close();
                }

                // In Yes/No mode only Y and N answer and Enter is ignored; otherwise Enter or
                // Return accepts. These branches set the result now and leave DialogResult to
                // DelayedClose.
                if (IsYesNo)
                {
                    if (e.Key == Key.Y)
                    {
                        YesNoCancelResult = true;
                        YesButton.Style = (WordwallApp.TheApplication.FindResource("PressedButton") as Style);
                        DelayedClose();
                    }

                    if (e.Key == Key.N)
                    {
                        YesNoCancelResult = false;
                        NoButton.Style = (WordwallApp.TheApplication.FindResource("PressedButton") as Style);
                        DelayedClose();
                    }
                }
                else
                {
                    if (e.Key == Key.Enter || e.Key == Key.Return)
                    {
                        YesNoCancelResult = true;
                        OkButton.Style = (WordwallApp.TheApplication.FindResource("PressedButton") as Style);
                        DelayedClose();
                    }
                }
            };

            OkButton.Click += (sender, e) =>
            {
                DialogResult = YesNoCancelResult = true;
                Close();
            };

            YesButton.Click += (sender, e) =>
            {
                DialogResult = YesNoCancelResult = true;
                Close();
            };

            NoButton.Click += (sender, e) =>
            {
                DialogResult = YesNoCancelResult = false;
                Close();
            };

            DetailsBlock.Click += (sender, e) =>
            {
                // The link is disabled after the copy, so it cannot be clicked again while the
                // window stays open.
                Clipboard.SetText(details);
                DetailsBlock.IsEnabled = false;
            };

            NotepadBlock.Click += (sender, e) =>
            {
                // Uses a fixed file name in the temp folder, so each click overwrites the earlier
                // copy, then passes the path to Process.Start to open it.
                string fileName = System.IO.Path.GetTempPath() + @"\wordwall_error.txt";
                File.WriteAllText(fileName, details);
                Process.Start(fileName);
            };

            HelpBlock.Click += (sender, e) =>
            {
                // HelpUrl is appended to an error/ prefix, so a HelpUrl of "disk" requests the
                // locale help page "error/disk".
                WordwallApp.GoToHelp("error/" + helpUrl, WordwallApp.HelpUrlEnum.Locale);
            };


            this.Title = WordwallApp.WindowTitle;
            WordwallApp.AttachOwner(this);

        }


        // Delayed close, to see the button be pressed
        private void DelayedClose()
        {
            ThreadManager tm = new ThreadManager(ThreadEnum.DispatchToMain, 150, 1);
            tm.Execute += (s, e) =>
            {
                // Escape, a click or the close button may already have closed the window before
                // this callback runs, so the result is copied into DialogResult only while the
                // window is still shown.
                if (this.IsVisible)
                {
                    DialogResult = YesNoCancelResult;
                    Close();
                }
            };
            tm.Start(ThreadPriority.Normal);
        }


        /// <summary>
        /// Hides the base method and discards its return value; callers read YesNoCancelResult
        /// after it returns.
        /// </summary>
        public new void ShowDialog()
        {
            base.ShowDialog();
        }


        // Return value of the message box

        public bool? YesNoCancelResult { get; private set; }



        public string Details 
        { 
            get
            {
                return details;
            }
            set
            {
                details = value;
                // The copy and notepad links both act on the details, so both are hidden together
                // when the details are blank.
                DetailsBlock.Visibility = NotepadBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        
        }

        public string HelpUrl 
        { 
            get
            {
                return helpUrl;
            }
            set
            {
                helpUrl = value;
                HelpBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string Body
        {
            set
            {
                // Every [KEY] occurrence becomes the licence key. A null value skips the replace
                // and leaves the block collapsed.
                if (value != null)
                    value = value.Replace("[KEY]", licenceKey);

                BodyBlock.Text = value;
                BodyBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }

            get { return BodyBlock.Text; }
        }

        public string Heading
        {
            get { return HeadingText.Text; }

            set
            {
                // The text goes into HeadingText, but visibility is toggled on the separate
                // HeadingBlock element, so a blank heading hides HeadingBlock as a whole.
                HeadingText.Text = value;
                HeadingBlock.Visibility = string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }


        public bool IsYesNo
        {
            get
            {
                return isYesNo;
            }
            set
            {
                // Hidden rather than Collapsed keeps each button's layout space, so switching
                // modes does not shift the button row.
                YesButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                NoButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                OkButton.Visibility = value ? Visibility.Hidden : Visibility.Visible;
                isYesNo = value;
            }
        }



        public MessageEnum Icon
        {
            set
            {
                if (value == MessageEnum.None)
                {
                    ImageSign.Visibility = Visibility.Collapsed;
                    ImageSign.Source = null;
                    return;
                }

                // Same lookup as the list popup: the member name selects Signs/<name>.png, and
                // None hides the image.
                ImageSign.Visibility = Visibility.Visible;
                string name = "/Wordwall;component/View/Edit/Resources/Images/Signs/" + value.ToString() + ".png";
                ImageSign.Source = new BitmapImage(new Uri(name, UriKind.RelativeOrAbsolute));
            }
        }



        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var closeButton = this.GetTemplateChild("Part_CloseButton") as Button;

            if (closeButton != null)
                closeButton.Click += (sender, e) =>
                {
                    // Like Escape, the template close button yields a null result for both
                    // DialogResult and YesNoCancelResult.
                    DialogResult = YesNoCancelResult = null;
                    Close();
                };
        }
    }
}
