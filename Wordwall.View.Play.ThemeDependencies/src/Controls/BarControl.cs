using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.View.Play.Controls.Helpers;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// One bar of a bar graph. Its template fills Fraction (Value over Max) of its height from the
    /// bottom with the bar's palette colour.
    /// </summary>
    public class BarControl : ObjectControl
    {
        public BarControl(BarData data)
            : base(data)
        {
            // Value is set before Max. While Max is still 0, Fraction stays 0, and setting Max
            // then computes it.
            Value = data.Value;
            Max = data.Max;
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(BarControl), new PropertyMetadata(0.0, OnValueChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(BarControl), new PropertyMetadata(0.0, OnValueChanged));

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty FractionProperty =
            DependencyProperty.Register("Fraction", typeof(double), typeof(BarControl));

        /// <summary>
        /// Value over Max, from 0 to 1; 0 while Max is 0.
        /// </summary>
        public double Fraction
        {
            get { return (double)GetValue(FractionProperty); }
            // Only the change callback sets it.
            private set { SetValue(FractionProperty, value); }
        }

        public static readonly DependencyProperty PalettedBrush1Property =
            DependencyProperty.Register("PalettedBrush1", typeof(Brush), typeof(BarControl));

        public Brush PalettedBrush1
        {
            get { return (Brush)GetValue(PalettedBrush1Property); }
            set { SetValue(PalettedBrush1Property, value); }
        }

        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            BarControl bar = (BarControl)o;
            bar.Fraction = bar.Max > 0 ? System.Math.Max(0, System.Math.Min(1, bar.Value / bar.Max)) : 0;
        }

        public override void OnApplyTemplate()
        {
            // A new brush is made each time a template is applied, from the bar's palette index.
            PalettedBrush1 = new SolidColorBrush(ColourHelper.GetTileColour(this, ((BarData)ObjectData).PaletteIndex, false, true));
            base.OnApplyTemplate();
        }
    }
}
