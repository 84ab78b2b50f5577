/*
 * Draws one slice of a pie chart from a PieData: the sweep and position come from the data, and
 * the radius comes from the control's own Height. UpdateSegmentGeometry turns these into
 * SegmentGeometry, a rotation Angle and the control's Width, while ResetPalette fills the colour
 * and brush properties from the palette index. Both run again in OnApplyTemplate, and the
 * constructor makes the control its own DataContext so that its template can bind to these
 * properties.
 */
using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.View.Play.Controls.Helpers;

namespace MILATOR.Wordwall.View.Play.Controls
{
	public class PieControl : ObjectControl
	{
		public static readonly DependencyProperty PalettedColor1Property = DependencyProperty.Register("PalettedColor1", typeof(Color), typeof(PieControl));

		public static readonly DependencyProperty PalettedColor2Property = DependencyProperty.Register("PalettedColor2", typeof(Color), typeof(PieControl));

		public static readonly DependencyProperty PalettedBrush1Property = DependencyProperty.Register("PalettedBrush1", typeof(Brush), typeof(PieControl));

		public static readonly DependencyProperty PalettedBrush2Property = DependencyProperty.Register("PalettedBrush2", typeof(Brush), typeof(PieControl));

		public static readonly DependencyProperty SegmentGeometryProperty = DependencyProperty.Register("SegmentGeometry", typeof(Geometry), typeof(PieControl));

		public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(PieControl), new UIPropertyMetadata(0.0, null, new CoerceValueCallback(PieControl.OnCoerceAngle)));

		private double initialAngle;

		public override int IntrinsicZOrder
		{
			get
			{
				return -10;
			}
		}

		/// <summary>
		/// This is a plain property copied from the data at construction, so changing it has no
		/// visible effect until ResetPalette runs again.
		/// </summary>
		public int PaletteIndex
		{
			get;
			set;
		}

		public Color PalettedColor1
		{
			get
			{
				return (Color)base.GetValue(PieControl.PalettedColor1Property);
			}
			set
			{
				base.SetValue(PieControl.PalettedColor1Property, value);
			}
		}

		public Color PalettedColor2
		{
			get
			{
				return (Color)base.GetValue(PieControl.PalettedColor2Property);
			}
			set
			{
				base.SetValue(PieControl.PalettedColor2Property, value);
			}
		}

		public Brush PalettedBrush1
		{
			get
			{
				return (Brush)base.GetValue(PieControl.PalettedBrush1Property);
			}
			set
			{
				base.SetValue(PieControl.PalettedBrush1Property, value);
			}
		}

		public Brush PalettedBrush2
		{
			get
			{
				return (Brush)base.GetValue(PieControl.PalettedBrush2Property);
			}
			set
			{
				base.SetValue(PieControl.PalettedBrush2Property, value);
			}
		}

		public Geometry SegmentGeometry
		{
			get
			{
				return (Geometry)base.GetValue(PieControl.SegmentGeometryProperty);
			}
			set
			{
				base.SetValue(PieControl.SegmentGeometryProperty, value);
			}
		}

		public double Angle
		{
			get
			{
				return (double)base.GetValue(PieControl.AngleProperty);
			}
			set
			{
				base.SetValue(PieControl.AngleProperty, value);
			}
		}

		public double PositionAngle
		{
			get
			{
				return ((PieData)base.ObjectData).PositionAngle;
			}
		}

		public double SweepAngle
		{
			get
			{
				return ((PieData)base.ObjectData).SweepAngle;
			}
		}

		public PieControl(PieData data) : base(data)
		{
			this.PaletteIndex = data.PaletteIndex;
			base.DataContext = this;
			this.UpdateSegmentGeometry();
		}

		/// <summary>
		/// The metadata needs a static coerce callback, so this one forwards to the virtual
		/// overload, letting subclasses change the rule; values for other types pass through
		/// unchanged.
		/// </summary>
		private static object OnCoerceAngle(DependencyObject o, object value)
		{
			PieControl pieControl = o as PieControl;
			object result;
			if (pieControl != null)
			{
				result = pieControl.OnCoerceAngle((double)value);
			}
			else
			{
				result = value;
			}
			return result;
		}

		/// <summary>
		/// Wraps by one turn at most: -30 becomes 330 and 400 becomes 40, but -400 stays -40 and
		/// 800 becomes 440.
		/// </summary>
		protected virtual double OnCoerceAngle(double value)
		{
			double result;
			if (value < 0.0)
			{
				result = value + 360.0;
			}
			else
			{
				if (value >= 360.0)
				{
					result = value - 360.0;
				}
				else
				{
					result = value;
				}
			}
			return result;
		}

		public void ResetPalette()
		{
			// The third argument picks colour 1 or colour 2, and the last is true here for the
			// paletted set, matching how PlaceControl calls the same helper.
			this.PalettedColor1 = ColourHelper.GetTileColour(this, new int?(this.PaletteIndex), false, true);
			this.PalettedColor2 = ColourHelper.GetTileColour(this, new int?(this.PaletteIndex), true, true);
			this.PalettedBrush1 = new SolidColorBrush(this.PalettedColor1);
			this.PalettedBrush2 = new SolidColorBrush(this.PalettedColor2);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this.ResetPalette();
			this.UpdateSegmentGeometry();
		}

		public void UpdateSegmentGeometry()
		{
			// A fresh calculator is made on each call and sized by Height, so a zero sweep sets
			// Width to 0 and a full circle sets it to twice Height.
			SegmentPathCalculator segmentPathCalculator = new SegmentPathCalculator(base.Height);
			// Angle points at the middle of the slice: position 30 with sweep 60 gives 60.
			this.Angle = this.PositionAngle + this.SweepAngle / 2.0;
			this.SegmentGeometry = segmentPathCalculator.GetSegmentPath(this.SweepAngle);
			base.Width = segmentPathCalculator.Width;
		}
	}
}
