/*
 * Edits one integer option with up/down buttons, within the bounds the option supplies. The Value
 * setter is the single path for changes: it ignores values out of range, shows the special label
 * instead of 0 when one is given, and writes the value straight back to the option. Click handlers
 * raise Changed only when a step actually moved the value.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MILATOR.Wordwall.Core.GameOptions;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    /// <summary>
    /// Interaction logic for SpinPropertyControl.xaml
    /// </summary>
    public partial class SpinPropertyControl : PropertyControl
    {
        private int valueMin;
        private int valueMax;
        private string specialValueLabel;
        private int value;

        public SpinGameOption Property { get; private set; }

        public override GameOption UntypedProperty => this.Property;

        public SpinPropertyControl(SpinGameOption property)
        {
            InitializeComponent();

            this.Property = property;
            // Starts at int.MaxValue. If the stored value falls outside the range, the setter
            // leaves this starting value in place.
            this.value = int.MaxValue;
            this.specialValueLabel = property.SpecialValue == null ? string.Empty : property.SpecialValue;
            // This runs while valueMin and valueMax are still 0, so the setter accepts only 0
            // here. The stored value is loaded by the UpdatePropertyToControl call below, after
            // the bounds are read.
            this.Value = property.Value;
            this.ValueLabel.Text = property.Label + " = ";
            this.valueMin = property.MinValue;
            this.valueMax = property.MaxValue;


            // The value is saved before the step because the setter returns silently at either
            // bound, and Changed should fire only on a real move.
            this.ValueButton.UpButton.Click += (sender, e) => { var save = this.Value; this.Value++; if (save != this.Value && this.Changed != null) { this.Changed(this, EventArgs.Empty); } };
            this.ValueButton.DownButton.Click += (sender, e) => { var save = this.Value; this.Value--; if (save != this.Value && this.Changed != null) { this.Changed(this, EventArgs.Empty); } };

            this.UpdatePropertyToControl();

            CalculateMaximumWidth();
        }

        /// <summary>
        /// Gives ValueText a MinWidth equal to the wider of the special label and valueMax's
        /// digits, both measured in ValueText's own font.
        /// </summary>
        private void CalculateMaximumWidth()
        {
            FormattedText text = new FormattedText(this.specialValueLabel, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(this.ValueText.FontFamily, this.ValueText.FontStyle, this.ValueText.FontWeight, this.ValueText.FontStretch), this.ValueText.FontSize, this.ValueText.Foreground);
            var Width = text.Width;
            var LongestString = this.valueMax.ToString();
            text = new FormattedText(LongestString, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(this.ValueText.FontFamily, this.ValueText.FontStyle, this.ValueText.FontWeight, this.ValueText.FontStretch), this.ValueText.FontSize, this.ValueText.Foreground);
            this.ValueText.MinWidth = Math.Max(Width, text.Width);
        }


        public int Value
        {
            get { return this.value; }
            set
            {
                // There is no equality check here, so assigning the current value again still
                // rewrites the text and the option.
                if ((value < this.valueMin) || (value > this.valueMax))
                {
                    return;
                }
                this.value = value;

                if (this.specialValueLabel != string.Empty)
                {
                    this.ValueText.Text = (this.value == 0) ? this.specialValueLabel : this.value.ToString();
                }
                else
                {
                    this.ValueText.Text = this.value.ToString();
                }

                this.UpdateControlToProperty();
            }
        }

        protected override void UpdateControlToProperty()
        {
            this.Property.Value = this.Value;
        }

        protected override void UpdatePropertyToControl()
        {
            this.Value = this.Property.Value;
        }
    }
}
