/*
 * Runs a dialog with a login form and a registration form and reports the user's choice through
 * ExitStatus, with Email and Password holding trimmed input for the login and register outcomes.
 * Enter moves focus from field to field and submits from the last field of each form. ExitToLogin
 * and ExitToRegister trim the inputs, validate them, and then either close with a status or show a
 * stop message for the first problem found. Registration fields are checked again on every change
 * to toggle the tick and cross icons.
 */
using System.Windows;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Popup;

namespace MILATOR.Wordwall.View.Edit.Registration
{
    /// <summary>
    /// Interaction logic for LoginOrRegisterWindow.xaml
    /// </summary>
    public partial class LoginOrRegisterWindow
    {
        /// <summary>
        /// Cancelled is the first member and so the default, so ExitStatus reads Cancelled unless
        /// an exit path below assigns another value.
        /// </summary>
        public enum ExitStatusEnum
        {
            Cancelled,
            LogIn,
            Register,
            ForgotPassword
        }

        public ExitStatusEnum ExitStatus { get; private set; }

        public LoginOrRegisterWindow()
        {
            // Seeds the cached flag that IsEmailBad reads; the TextChanged handler below evaluates
            // IsEmailOk first, which overwrites this field before IsEmailBad reads it.
            isEmailOk = true;
            InitializeComponent();
            Title = WordwallApp.WindowTitle;
            Tag = WordwallApp.ReadableApplicationVersion;
            // Hidden rather than Collapsed, so the link keeps its layout space when the language
            // is not English.
            FindOutMore.Visibility = WordwallApp.IsEnglish ? Visibility.Visible : Visibility.Hidden;
            FindOutMore.Click += (s, e) => WordwallApp.GoToHelp("registration", WordwallApp.HelpUrlEnum.Locale);

            //s is the object that raised the event e.g. the Button in this case
            //e is the object passed by the event. In the case of Click, this is a RoutedEventArgs

            UserId.Focus();

            MouseDown += (sender, e) =>
            {
                // DragMove throws unless the left button is down, so other buttons are filtered
                // out; a left press on the window drags it.
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    DragMove();
                }
            };

            UserId.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == System.Windows.Input.Key.Return ||
                    e.Key == System.Windows.Input.Key.Enter)
                {
                    Password1.Focus();
                }
            };

            Password1.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == System.Windows.Input.Key.Return ||
                    e.Key == System.Windows.Input.Key.Enter)
                {
                    ExitToLogin();
                }
            };

            RegisterUserId.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == System.Windows.Input.Key.Return ||
                    e.Key == System.Windows.Input.Key.Enter)
                {
                    RegisterPassword1.Focus();
                }
            };

            RegisterPassword1.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == System.Windows.Input.Key.Return ||
                    e.Key == System.Windows.Input.Key.Enter)
                {
                    RegisterPassword2.Focus();
                }
            };

            RegisterPassword2.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == System.Windows.Input.Key.Return ||
                    e.Key == System.Windows.Input.Key.Enter)
                {
                    ExitToRegister();
                }
            };

            RegisterUserId.TextChanged += (s, e) =>
                {
                    // Order matters: IsEmailOk refreshes isEmailOk, which IsEmailBad then reads.
                    // Empty text shows neither icon.
                    TickEmail.Visibility = IsEmailOk ? Visibility.Visible : Visibility.Hidden;
                    CrossEmail.Visibility = IsEmailBad ? Visibility.Visible : Visibility.Hidden;
                };

            RegisterPassword1.PasswordChanged += (s, e) =>
            {
                // Both password rows are refreshed from either box, because the match check for
                // the second depends on the first.
                TickPassword1.Visibility = IsPassword1Ok ? Visibility.Visible : Visibility.Hidden;
                TickPassword2.Visibility = IsPassword2Ok ? Visibility.Visible : Visibility.Hidden;
                CrossPassword1.Visibility = IsPassword1Bad ? Visibility.Visible : Visibility.Hidden;
                CrossPassword2.Visibility = IsPassword2Bad ? Visibility.Visible : Visibility.Hidden;
            };

            RegisterPassword2.PasswordChanged += (s, e) =>
            {
                TickPassword1.Visibility = IsPassword1Ok ? Visibility.Visible : Visibility.Hidden;
                TickPassword2.Visibility = IsPassword2Ok ? Visibility.Visible : Visibility.Hidden;
                CrossPassword1.Visibility = IsPassword1Bad ? Visibility.Visible : Visibility.Hidden;
                CrossPassword2.Visibility = IsPassword2Bad ? Visibility.Visible : Visibility.Hidden;
            };

            ForgottenPassword.Click +=
                (s, e) =>
                {
                    // Only the login form's address is passed on; Password is left unset for this
                    // outcome.
                    Email = UserId.Text.Trim();
                    ExitStatus = ExitStatusEnum.ForgotPassword;
                    Close();
                };

            LoginButton.Click +=
                (s, e) => ExitToLogin();

            RegisterButton.Click +=
                (s, e) => ExitToRegister();
        }

        /// <summary>
        /// Set only by the login and register exits; callers read these after the window closes,
        /// together with ExitStatus.
        /// </summary>
        public string Password { get; private set; }

        public string Email { get; private set; }

        private void ExitToLogin()
        {
            // Trimmed values are written back into the boxes, so IsLoginOk and the checks below
            // work on the trimmed text.
            Password1.Password = Password1.Password.Trim();
            UserId.Text = UserId.Text.Trim();

            if (IsLoginOk)
            {
                Password = Password1.Password;
                Email = UserId.Text;

                ExitStatus = ExitStatusEnum.LogIn;
                Close();
            }
            else
            {
                // Reached only when a field is empty after trimming; if both are empty, only the
                // missing-email message shows.
                if (string.IsNullOrWhiteSpace(UserId.Text))
                {
                    WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingEmail, MessageEnum.Stop);
                    return;
                }

                if (string.IsNullOrWhiteSpace(Password1.Password))
                {
                    WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingPassword, MessageEnum.Stop);
                    return;
                }
            }
        }

        private void ExitToRegister()
        {
            RegisterPassword2.Password = RegisterPassword2.Password.Trim();
            RegisterPassword1.Password = RegisterPassword1.Password.Trim();
            RegisterUserId.Text = RegisterUserId.Text.Trim();

            if (IsEmailOk &&
                IsPassword1Ok &&
                IsPassword2Ok)
            {
                Password = RegisterPassword1.Password;
                Email = RegisterUserId.Text.Trim();

                ExitStatus = ExitStatusEnum.Register;
                Close();
            }
            else
            {
                // Checks run in the same order as the condition above and stop at the first
                // failure. An address that is present but malformed also gets the missing-email
                // message, and a confirmation that does not match gets the bad-password one.
                if (!IsEmailOk)
                {
                    WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingEmail, MessageEnum.Stop);
                    return;
                }

                if (!IsPassword1Ok)
                {
                    WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingPassword, MessageEnum.Stop);
                    return;
                }

                if (!IsPassword2Ok)
                {
                    WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserBadPassword, MessageEnum.Stop);
                    return;
                }
            }
        }

        private bool IsLoginOk { get { return UserId.Text.Length > 0 && Password1.Password.Length > 0; } }

        #region Registration

        /// <summary>
        /// Reads the cached result of the last IsEmailOk call instead of validating again; empty
        /// input counts as neither good nor bad.
        /// </summary>
        private bool IsEmailBad { get { return RegisterUserId.Text.Length == 0 ? false : !isEmailOk; } }

        private bool isEmailOk;
        public bool IsEmailOk
        {
            get
            {
                // See http://msdn.microsoft.com/en-us/library/01escwtf(v=vs.90).aspx
                isEmailOk = false;
                string address = RegisterUserId.Text;

                if (address.Length < 5)
                {
                    return false;
                }

                int firstAt = address.IndexOf('@');
                if (firstAt < 1)
                {
                    return false;
                }

                int lastDot = address.LastIndexOf('.');
                if ((lastDot == -1) || (lastDot < firstAt))
                {
                    return false;
                }

                try
                {
                    // The MailAddress constructor serves only as a parser: any exception it throws
                    // means the text is rejected.
                    new System.Net.Mail.MailAddress(RegisterUserId.Text);
                    isEmailOk = true;
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Needs at least five characters; on submit the text is trimmed first, but while typing
        /// the untrimmed length counts.
        /// </summary>
        private bool IsPassword1Ok { get { return RegisterPassword1.Password.Length > 4; } }
        private bool IsPassword1Bad { get { return RegisterPassword1.Password.Length > 0 && !IsPassword1Ok; } }
        /// <summary>
        /// The confirmation passes only when it is non-empty and equal to the first box; the Bad
        /// variants require non-empty input, so blank boxes show no cross.
        /// </summary>
        private bool IsPassword2Ok { get { return RegisterPassword1.Password == RegisterPassword2.Password && RegisterPassword2.Password.Length > 0; } }
        private bool IsPassword2Bad { get { return RegisterPassword1.Password != RegisterPassword2.Password && RegisterPassword2.Password.Length > 0; } }
        #endregion Registration

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // close button
            var closeButton = this.GetTemplateChild("Part_CloseButton") as System.Windows.Controls.Button;
            // Part_CloseButton comes from the window's control template, so the handler is
            // attached here, once the template is applied.
            closeButton.Click += (sender, e) =>
            {
                ExitStatus = ExitStatusEnum.Cancelled;
                Close();
            };
        }
    }
}
