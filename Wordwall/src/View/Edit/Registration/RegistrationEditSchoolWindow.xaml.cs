/*
 * Collects a school's name, district and postcode, either as one step of a multi-window
 * registration or as a standalone edit. Staged mode shows Next and Back, otherwise only OK is
 * shown. Next and OK close the window only when all three fields are non-blank. Every way out
 * records in Stage whether to go forward, back or cancel.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;
using LocalizationResources = MILATOR.Wordwall.Localization.Resources;

namespace MILATOR.Wordwall.View.Edit.Registration
{
	/// <summary>
	/// Interaction logic for RegistrationEditSchoolWindow.xaml
	/// </summary>
	public partial class RegistrationEditSchoolWindow : Window
	{
		bool hasChanged;

		public RegistrationEditSchoolWindow(bool isStaged)
		{
			InitializeComponent();
			WordwallApp.AttachOwner(this);

			IsStaged   = isStaged;

			NextButton.Visibility = IsStaged ? Visibility.Visible : Visibility.Collapsed;
			BackButton.Visibility = IsStaged ? Visibility.Visible : Visibility.Collapsed;
			OkButton  .Visibility = IsStaged ? Visibility.Collapsed : Visibility.Visible;

			MouseDown += (s, e) => { if (e.LeftButton == MouseButtonState.Pressed) DragMove(); };

			SectionTitle.Text = LocalizationResources.RegistrationStageSchool;

			// TextChanged also fires when the SchoolName, SchoolDistrict or SchoolPostcode setters
			// fill the boxes, so prefilling after construction sets HasChanged to true unless it
			// is reset.
			SchoolNameBox    .TextChanged += (sender, e) => HasChanged = true;
			SchoolDistrictBox.TextChanged += (sender, e) => HasChanged = true;
			SchoolPostcodeBox.TextChanged += (sender, e) => HasChanged = true;

			NextButton.Click += (sender, e) =>
				{
					if (ShowValidation())
					{
						Stage = StageWindowEnum.Next;
						Close();
					}
				};

			BackButton.Click += (sender, e) =>
				{
					// Back skips validation, so a half-filled form can still be left.
					Stage = StageWindowEnum.Back;
					Close();
				};

			OkButton.Click += (sender, e) =>
				{
					if (ShowValidation())
					{
						Stage = StageWindowEnum.Next;
						Close();
					}
				};
		}

		public bool IsStaged { get; set; }

		public bool HasChanged
		{
			get { return hasChanged; }

			set
			{
				hasChanged = value;
			}
		}

		public string SchoolName
		{
			get { return SchoolNameBox.Text; }

			set
			{
				SchoolNameBox.Text = value;
			}
		}

		public string SchoolDistrict
		{
			get { return SchoolDistrictBox.Text; }

			set
			{
				SchoolDistrictBox.Text = value;
			}
		}

		public string SchoolPostcode
		{
			get { return SchoolPostcodeBox.Text; }

			set
			{
				SchoolPostcodeBox.Text = value;
			}
		}

		public StageWindowEnum Stage { get; private set; }

		/// <summary>
		/// Checks name, district and postcode in that order and returns the message for the first
		/// blank one; whitespace-only text counts as blank, and null means all three are filled.
		/// </summary>
		string Validate()
		{
			if (string.IsNullOrWhiteSpace(SchoolName))
				return LocalizationResources.RegistrationSchoolMissingName;

			if (string.IsNullOrWhiteSpace(SchoolDistrict))
				return LocalizationResources.RegistrationSchoolMissingDistrict;

			if (string.IsNullOrWhiteSpace(SchoolPostcode))
				return LocalizationResources.RegistrationSchoolMissingPostcode;

			return null;
		}

		/// <summary>
		/// Shows the message of Validate, if any; true when all three fields are filled.
		/// </summary>
		bool ShowValidation()
		{
			string message = Validate();
			if (message != null)
			{
				WordwallApp.ShowMessage(null, message, Popup.MessageEnum.Stop);
			}
			return message == null;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Button Part_CloseButton = GetTemplateChild("Part_CloseButton") as Button;

			// The template close button records Cancel in Stage before closing, so it is told
			// apart from Next and Back.
			Part_CloseButton.Click +=
				(sender, e) =>
				{
					Stage = StageWindowEnum.Cancel;
					Close();
				};
		}
	}
}
