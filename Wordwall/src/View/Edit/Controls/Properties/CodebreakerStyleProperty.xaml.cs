/*
 * Edits a codebreaker style option through a list of three localized display strings, converting
 * in both directions between the chosen string and the option's enum value. The constructor stores
 * the option, fills the choices and copies the option's current value into the selection. Setting
 * the selection writes the matching enum value back to the option and then raises PropertyChanged
 * and Changed, so the constructor's initial copy also causes one write-back and both
 * notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MILATOR.Wordwall.Core.GameOptions;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    /// <summary>
    /// Interaction logic for CodebreakerProperty.xaml
    /// </summary>
    public partial class CodebreakerStyleProperty : PropertyControl, INotifyPropertyChanged
    {
        private string selectedStyle;
        private ObservableCollection<string> substitutionStyles;

        public CodebreakerStyleOption Property { get; private set; }

        public override GameOption UntypedProperty => Property;

        /// <summary>
        /// The localized string is itself the key: a value equal to none of the three resource
        /// strings is still stored and announced, but Property.Value stays unchanged.
        /// </summary>
        public string SelectedStyle
        {
            get { return selectedStyle; }
            set
            {
                selectedStyle = value;
                UpdateControlToProperty();
                OnPropertyChanged("SelectedStyle");
                OnChanged(EventArgs.Empty);
            }
        }

        protected void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }

        public ObservableCollection<string> SubstitutionStyles
        {
            get { return substitutionStyles; }
            set
            {
                substitutionStyles = value;
                OnPropertyChanged("SubstitutionStyles");
            }
        }

        public CodebreakerStyleProperty(CodebreakerStyleOption property)
        {
            InitializeComponent();

            // Assigned before UpdatePropertyToControl, which reads Property.Value and, through the
            // SelectedStyle setter, writes it back.
            Property = property;

            // These are the same three strings the conversion methods compare against.
            SubstitutionStyles = new ObservableCollection<string>
            {
                Localization.Resources.GameCodebreakerStyleLetters,
                Localization.Resources.GameCodebreakerStyleNumbers,
                Localization.Resources.GameCodebreakerStyleSymbols,
            };

            UpdatePropertyToControl();
        }

        /// <summary>
        /// For example, selecting the Numbers resource string sets Property.Value to
        /// CodebreakerEnum.Numbers.
        /// </summary>
        protected override void UpdateControlToProperty()
        {
            if (SelectedStyle == Localization.Resources.GameCodebreakerStyleLetters)
            {
                Property.Value = CodebreakerEnum.Letters;
            }

            if (SelectedStyle == Localization.Resources.GameCodebreakerStyleNumbers)
            {
                Property.Value = CodebreakerEnum.Numbers;
            }

            if (SelectedStyle == Localization.Resources.GameCodebreakerStyleSymbols)
            {
                Property.Value = CodebreakerEnum.Symbols;
            }
        }

        /// <summary>
        /// If Property.Value is none of the three members, SelectedStyle is not set and keeps its
        /// previous value, which is null during construction.
        /// </summary>
        protected override void UpdatePropertyToControl()
        {
            if (Property.Value == CodebreakerEnum.Letters)
            {
                SelectedStyle = Localization.Resources.GameCodebreakerStyleLetters;
            }
            if (Property.Value == CodebreakerEnum.Numbers)
            {
                SelectedStyle = Localization.Resources.GameCodebreakerStyleNumbers;
            }
            if (Property.Value == CodebreakerEnum.Symbols)
            {
                SelectedStyle = Localization.Resources.GameCodebreakerStyleSymbols;
            }
        }
	    #region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			// Copying to a local means a handler removed after the null check cannot make the call
			// fail.
			var handler = this.PropertyChanged;
			if(handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName: name));
		}
		#endregion
	}
}
