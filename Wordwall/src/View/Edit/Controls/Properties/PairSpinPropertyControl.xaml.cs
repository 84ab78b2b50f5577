/*
 * Edits a pair of integers, X and Y, each with its own range and up/down buttons, stored in a
 * PairOfSpinsGameOption as an IntPair. The constructor copies the ranges and the optional
 * special-value label from the option, loads the stored pair through the X and Y setters, and
 * sizes both text blocks. Each setter ignores values outside its range, shows the special label in
 * place of 0 when one is given, and writes the whole pair back. Button clicks raise Changed only
 * when the value actually moved.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ContentDatas;


namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    /// <summary>
    /// Interaction logic for PairSpinPropertyControl.xaml
    /// </summary>
    public partial class PairSpinPropertyControl : PropertyControl
    {
        private int yMin;
        private int yMax;
        private int xMin;
        private int xMax;
        private int y;
        private string specialValueLabel;
        private int x;

        public PairOfSpinsGameOption Property { get; private set; }

        public override GameOption UntypedProperty => this.Property;

        public PairSpinPropertyControl(PairOfSpinsGameOption property)
        {
            InitializeComponent();

            // Both fields start at int.MaxValue, so the first load differs from the current value
            // and passes X's equality check. A stored value outside the range leaves this starting
            // value in place.
            this.x = int.MaxValue;
            this.y = int.MaxValue;

            // A null special value becomes empty, and the setters treat an empty label as no
            // special label.
            this.specialValueLabel = property.SpecialValue == null ? string.Empty : property.SpecialValue;

            this.XLabel.Text = property.LabelX + " = ";
            this.YLabel.Text = property.LabelY + " = ";
            this.xMin = property.MinX;
            this.xMax = property.MaxX;
            this.yMin = property.MinY;
            this.yMax = property.MaxY;

            // The ranges must be copied before this load, because the setters compare every value
            // against them.
            this.Property = property;
            this.UpdatePropertyToControl();

            // Each handler compares the value before and after the step. At either end of the
            // range the setter returns without a change, and then no Changed event is raised.
            this.YButton.UpButton.Click += (sender, e) => { var save = this.Y; this.Y++; if (save != this.Y && this.Changed != null) { this.Changed(this, EventArgs.Empty); } };
            this.XButton.UpButton.Click += (sender, e) => { var save = this.X; this.X++; if (save != this.X && this.Changed != null) { this.Changed(this, EventArgs.Empty); } };
            this.YButton.DownButton.Click += (sender, e) => { var save = this.Y; this.Y--; if (save != this.Y && this.Changed != null) { this.Changed(this, EventArgs.Empty); } };
            this.XButton.DownButton.Click += (sender, e) => { var save = this.X; this.X--; if (save != this.X && this.Changed != null) { this.Changed(this, EventArgs.Empty); } };

            CalculateMaximumWidth();
        }
        
        /// <summary>
        /// Sets each text block's MinWidth to the wider of the special label and the maximum value,
        /// each measured in that block's font. The special label is measured once, in the X font,
        /// and that width is used for both blocks.
        /// </summary>
        private void CalculateMaximumWidth()
        {
            FormattedText text = new FormattedText(this.specialValueLabel, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(this.XText.FontFamily, this.XText.FontStyle, this.XText.FontWeight, this.XText.FontStretch), this.XText.FontSize, this.XText.Foreground);
            var Width = text.Width;

            var LongestString = this.xMax.ToString();
            text = new FormattedText(LongestString, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(this.XText.FontFamily, this.XText.FontStyle, this.XText.FontWeight, this.XText.FontStretch), this.XText.FontSize, this.XText.Foreground);
            this.XText.MinWidth = Math.Max(Width, text.Width);

            LongestString = this.yMax.ToString();
            text = new FormattedText(LongestString, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(this.YText.FontFamily, this.YText.FontStyle, this.YText.FontWeight, this.YText.FontStretch), this.YText.FontSize, this.YText.Foreground);
            this.YText.MinWidth = Math.Max(Width, text.Width);
        }
        

        public int Y
        {
            get { return y; }
            set
            {
                if ((value < this.yMin) || (value > this.yMax))
                {
                    return;
                }
                this.y = value;

                if (specialValueLabel != string.Empty)
                {
                    this.YText.Text = (this.Y == 0) ? this.specialValueLabel : this.Y.ToString();
                }
                else
                {
                    this.YText.Text = this.Y.ToString();
                }

                this.UpdateControlToProperty();

                if ((this.y != 0) && (this.X == 0))
                {
                    this.X = 0;
                }

            }
        }

        public int X
        {
            get { return x; }
            set
            {
                // Unlike Y, X also skips an assignment equal to its current value, so nothing is
                // redrawn or written back in that case.
                if ((value < this.xMin) || (value > this.xMax) || (this.x == value))
                {
                    return;
                }
                this.x = value;
 
                if (this.specialValueLabel != string.Empty)
                {
                    this.XText.Text = (this.x == 0) ? this.specialValueLabel : this.x.ToString();
                }
                else
                {
                    this.XText.Text = this.x.ToString();
                }

                this.UpdateControlToProperty();

                // Assigning Y its own value of 0 reruns the Y setter, which has no equality check.
                // This refreshes YText and writes the pair again.
                if ((this.x != 0) && (this.Y == 0))
                {
                    this.Y = 0;
                }
            }
        }

        protected override void UpdateControlToProperty()
        {
            this.Property.Value = new IntPair(X, Y);
        }

        protected override void UpdatePropertyToControl()
        {
            // X is set before Y. On the first load, the pair written by X's setter still carries
            // Y's int.MaxValue until the next line replaces it.
            var values = this.Property.Value;
            this.X = values.X;
            this.Y = values.Y;
        }

    }
}
