/*
 * Binds a difficulty game option to a list of localized labels, so that a selection in the view
 * and the option's enum value stay in step. The constructor fills the three labels and then copies
 * the option's current value into the selection. Setting SelectedDifficulty writes the matching
 * enum value back to the option and then raises PropertyChanged for the view.
 */
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Localization;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    /// <summary>
    /// Interaction logic for DifficultyProperty.xaml
    /// </summary>
    public partial class DifficultyProperty : PropertyControl, INotifyPropertyChanged
	{
		public Core.GameOptions.DifficultyOption Property { get; private set; }
		public override GameOption UntypedProperty { get { return this.Property; } }

		/// <summary>
		/// Holds one of the three localized labels, or null until a label matching the option's
		/// value has been assigned.
		/// </summary>
		string _selectedDifficulty;

		public string SelectedDifficulty 
		{ 
			get
			{
				return _selectedDifficulty;
			}
			set
			{
				// The field is stored before the write-back, because UpdateControlToProperty reads
				// SelectedDifficulty; the change is announced last, after the option already holds
				// the new value.
				this._selectedDifficulty = value;
				UpdateControlToProperty();
				OnPropertyChanged("SelectedDifficulty");
			}
		}

		ObservableCollection<string> _difficulties;

		public ObservableCollection<string> Difficulties 
		{ 
			get
			{
				return this._difficulties;
			}
			set
			{
				this._difficulties = value;
				OnPropertyChanged("Difficulties");
			}
		}

		public DifficultyProperty(Core.GameOptions.DifficultyOption property) 
		{
			this.InitializeComponent();
			this.Property = property;
			this.Difficulties = new ObservableCollection<string>() 
			{
				MILATOR.Wordwall.Localization.Resources.OptionDifficultyEasy,
				MILATOR.Wordwall.Localization.Resources.OptionDifficultyMedium,
				MILATOR.Wordwall.Localization.Resources.OptionDifficultyHard 
			};

			// Runs after Property and Difficulties are set, so the initial selection is one of the
			// listed labels and is written straight back to the option unchanged.
			this.UpdatePropertyToControl();
		}

		/// <summary>
		/// Matches the label by string equality; a label matching none of the three leaves
		/// Property.Value as it was.
		/// </summary>
		protected override void UpdateControlToProperty()
		{
			if (SelectedDifficulty == MILATOR.Wordwall.Localization.Resources.OptionDifficultyEasy)
				this.Property.Value = DifficultyEnum.Easy;
			if (SelectedDifficulty == MILATOR.Wordwall.Localization.Resources.OptionDifficultyMedium)
				this.Property.Value = DifficultyEnum.Medium;
			if (SelectedDifficulty == MILATOR.Wordwall.Localization.Resources.OptionDifficultyHard)
				this.Property.Value = DifficultyEnum.Hard;
		}

		/// <summary>
		/// Assigns through the property setter, so each match also triggers UpdateControlToProperty
		/// and a change notification; a value outside the three cases leaves the selection
		/// untouched.
		/// </summary>
		protected override void UpdatePropertyToControl()
		{
			if (this.Property.Value == DifficultyEnum.Easy)
				this.SelectedDifficulty = MILATOR.Wordwall.Localization.Resources.OptionDifficultyEasy;

			if (this.Property.Value == DifficultyEnum.Medium)
				this.SelectedDifficulty = MILATOR.Wordwall.Localization.Resources.OptionDifficultyMedium;


			if (this.Property.Value == DifficultyEnum.Hard)
				this.SelectedDifficulty = MILATOR.Wordwall.Localization.Resources.OptionDifficultyHard;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			// The handler is copied first so that an unsubscribe between the null check and the
			// call cannot make the call fail.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
