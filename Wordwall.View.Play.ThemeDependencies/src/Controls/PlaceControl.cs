/*
 * Shows a target place described by a PlaceData, exposing its shape, line style, palette index and
 * two sets of colours as dependency properties for the control's template to bind to. The
 * constructor copies the data into those properties. OnApplyTemplate then derives the paletted and
 * uncoloured colours and their brushes from the palette index. The static constructor sets the
 * default style key to this type, so WPF looks up the matching style in the theme.
 */
using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Place.Enumerations;
using MILATOR.Wordwall.View.Play.Controls.Helpers;

namespace MILATOR.Wordwall.View.Play.Controls
{
	public class PlaceControl : ObjectControl
	{
		public static readonly DependencyProperty TargetPathProperty = DependencyProperty.Register("TargetPath", typeof(string), typeof(PlaceControl));

		/// <summary>
		/// These are registered with PlaceControl as owner, so they are separate from the
		/// same-named properties on PieControl.
		/// </summary>
		public static readonly DependencyProperty PalettedColor1Property = DependencyProperty.Register("PalettedColor1", typeof(Color), typeof(PlaceControl));

		public static readonly DependencyProperty PalettedColor2Property = DependencyProperty.Register("PalettedColor2", typeof(Color), typeof(PlaceControl));

		public static readonly DependencyProperty PalettedBrush1Property = DependencyProperty.Register("PalettedBrush1", typeof(Brush), typeof(PlaceControl));

		public static readonly DependencyProperty PalettedBrush2Property = DependencyProperty.Register("PalettedBrush2", typeof(Brush), typeof(PlaceControl));

		public static readonly DependencyProperty UncoloredColor1Property = DependencyProperty.Register("UncoloredColor1", typeof(Color), typeof(PlaceControl));

		public static readonly DependencyProperty UncoloredColor2Property = DependencyProperty.Register("UncoloredColor2", typeof(Color), typeof(PlaceControl));

		public static readonly DependencyProperty UncoloredBrush1Property = DependencyProperty.Register("UncoloredBrush1", typeof(Brush), typeof(PlaceControl));

		public static readonly DependencyProperty UncoloredBrush2Property = DependencyProperty.Register("UncoloredBrush2", typeof(Brush), typeof(PlaceControl));

		/// <summary>
		/// Set from the data in the constructor; SketchPlaceControl overwrites it with Sketch
		/// afterwards.
		/// </summary>
		public static readonly DependencyProperty LineStyleProperty = DependencyProperty.Register("LineStyle", typeof(LineStyleEnum), typeof(PlaceControl));

		public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register("Shape", typeof(TileShapeEnum), typeof(PlaceControl));

		/// <summary>
		/// Unlike PieControl's plain property, this one is a dependency property, so it can be
		/// bound or styled.
		/// </summary>
		public static readonly DependencyProperty PaletteIndexProperty = DependencyProperty.Register("PaletteIndex", typeof(int), typeof(PlaceControl));

		public string TargetPath
		{
			get
			{
				return (string)base.GetValue(PlaceControl.TargetPathProperty);
			}
			set
			{
				base.SetValue(PlaceControl.TargetPathProperty, value);
			}
		}

		public Color PalettedColor1
		{
			get
			{
				return (Color)base.GetValue(PlaceControl.PalettedColor1Property);
			}
			set
			{
				base.SetValue(PlaceControl.PalettedColor1Property, value);
			}
		}

		public Color PalettedColor2
		{
			get
			{
				return (Color)base.GetValue(PlaceControl.PalettedColor2Property);
			}
			set
			{
				base.SetValue(PlaceControl.PalettedColor2Property, value);
			}
		}

		public Brush PalettedBrush1
		{
			get
			{
				return (Brush)base.GetValue(PlaceControl.PalettedBrush1Property);
			}
			set
			{
				base.SetValue(PlaceControl.PalettedBrush1Property, value);
			}
		}

		public Brush PalettedBrush2
		{
			get
			{
				return (Brush)base.GetValue(PlaceControl.PalettedBrush2Property);
			}
			set
			{
				base.SetValue(PlaceControl.PalettedBrush2Property, value);
			}
		}

		public Color UncoloredColor1
		{
			get
			{
				return (Color)base.GetValue(PlaceControl.UncoloredColor1Property);
			}
			set
			{
				base.SetValue(PlaceControl.UncoloredColor1Property, value);
			}
		}

		public Color UncoloredColor2
		{
			get
			{
				return (Color)base.GetValue(PlaceControl.UncoloredColor2Property);
			}
			set
			{
				base.SetValue(PlaceControl.UncoloredColor2Property, value);
			}
		}

		public Brush UncoloredBrush1
		{
			get
			{
				return (Brush)base.GetValue(PlaceControl.UncoloredBrush1Property);
			}
			set
			{
				base.SetValue(PlaceControl.UncoloredBrush1Property, value);
			}
		}

		public Brush UncoloredBrush2
		{
			get
			{
				return (Brush)base.GetValue(PlaceControl.UncoloredBrush2Property);
			}
			set
			{
				base.SetValue(PlaceControl.UncoloredBrush2Property, value);
			}
		}

		public LineStyleEnum LineStyle
		{
			get
			{
				return (LineStyleEnum)base.GetValue(PlaceControl.LineStyleProperty);
			}
			set
			{
				base.SetValue(PlaceControl.LineStyleProperty, value);
			}
		}

		public TileShapeEnum Shape
		{
			get
			{
				return (TileShapeEnum)base.GetValue(PlaceControl.ShapeProperty);
			}
			set
			{
				base.SetValue(PlaceControl.ShapeProperty, value);
			}
		}

		public int PaletteIndex
		{
			get
			{
				return (int)base.GetValue(PlaceControl.PaletteIndexProperty);
			}
			set
			{
				base.SetValue(PlaceControl.PaletteIndexProperty, value);
			}
		}

		public PlaceControl(PlaceData data) : base(data)
		{
			this.Shape = data.Shape;
			this.LineStyle = data.LineStyle;
			// A null palette index in the data is stored as -1, because the property cannot hold
			// null.
			this.PaletteIndex = (data.PaletteIndex ?? -1);
		}

		public override void OnApplyTemplate()
		{
			// Colours are recomputed from the current PaletteIndex each time the template is
			// applied; a stored -1 is still passed as a value, not as null.
			this.PalettedColor1 = ColourHelper.GetTileColour(this, new int?(this.PaletteIndex), false, true);
			this.PalettedColor2 = ColourHelper.GetTileColour(this, new int?(this.PaletteIndex), true, true);
			// Each brush is a new SolidColorBrush built from the colour just set, so later changes
			// to the colour properties do not reach the brushes.
			this.PalettedBrush1 = new SolidColorBrush(this.PalettedColor1);
			this.PalettedBrush2 = new SolidColorBrush(this.PalettedColor2);
			// The same lookups with the last argument false give the uncoloured pair, and the
			// third argument again picks colour 1 or colour 2.
			this.UncoloredColor1 = ColourHelper.GetTileColour(this, new int?(this.PaletteIndex), false, false);
			this.UncoloredColor2 = ColourHelper.GetTileColour(this, new int?(this.PaletteIndex), true, false);
			this.UncoloredBrush1 = new SolidColorBrush(this.UncoloredColor1);
			this.UncoloredBrush2 = new SolidColorBrush(this.UncoloredColor2);
			// The base method runs last, so all colours and brushes are already set when it
			// handles the template.
			base.OnApplyTemplate();
		}

		static PlaceControl()
		{
			// Makes WPF look up the implicit style keyed by the PlaceControl type, which supplies
			// the template that OnApplyTemplate works with.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PlaceControl), new FrameworkPropertyMetadata(typeof(PlaceControl)));
		}
	}
}
