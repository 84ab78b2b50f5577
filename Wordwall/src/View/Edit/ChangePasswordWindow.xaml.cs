/*
 * Collects the old password and the new one typed twice, and closes with DialogResult true only
 * when all three are filled and the two new entries match. Otherwise it shows a stop message and
 * stays open; the template's close button closes with false.
 */
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.View.Edit.Popup;

namespace MILATOR.Wordwall.View.Edit
{
	/// <summary>
	/// Interaction logic for ChangePasswordWindow.xaml
	/// </summary>
	public partial class ChangePasswordWindow : Window
	{
		public ChangePasswordWindow()
		{
			InitializeComponent();
			Title = WordwallApp.WindowTitle;
			OkButton.Click += (sender, e) =>
			{
				// Whitespace-only entries count as missing, just like empty ones.
				if (string.IsNullOrWhiteSpace(OldPassword.Password) ||
				   string.IsNullOrWhiteSpace(NewPassword1.Password) ||
				   string.IsNullOrWhiteSpace(NewPassword2.Password))
				{
					WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserMissingPassword, MessageEnum.Stop, false);
					return;
				}

				if (NewPassword1.Password != NewPassword2.Password)
				{
					WordwallApp.ShowMessage(null, MILATOR.Wordwall.Localization.Resources.RegistrationUserBadPassword, MessageEnum.Stop, false);
					return;
				}

				// Setting DialogResult requires that the window was opened with ShowDialog.
				DialogResult = true;
				Close();
			};

			WordwallApp.AttachOwner(this);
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
