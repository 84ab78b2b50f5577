/*
 * Shows a check object: the constructor copies the palette index, checked state and counts from
 * its CheckData into properties that templates can bind to. When the template is applied,
 * ResetPalette turns the palette index into two colours through ColourHelper, a normal shade and a
 * highlighted one, plus a solid brush for each. ColourHelper's palette must therefore be set up
 * before then for real colours to appear. The colours and brushes change only when ResetPalette
 * runs, so a later change to PaletteIndex shows only after calling it again.
 */
using System;
using System.Windows;
using System.Windows.Media;

using MILATOR.Wordwall.Core.ObjectDatas.Check;

using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Play.Themes;
namespace MILATOR.Wordwall.View.Play.Controls
{
	public class CheckControl :
		ObjectControl
	{
        /// <summary>
        /// Registered without metadata, so each of these properties holds its type's default (0,
        /// false, a zero Color, or null for the brushes) until it is set.
        /// </summary>
        public static readonly DependencyProperty MaxCountProperty =
            DependencyProperty.Register( "MaxCount", typeof( int ), typeof (CheckControl) );

        public static readonly DependencyProperty CountProperty =
            DependencyProperty.Register( "Count", typeof( int ), typeof (CheckControl) );

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register( "IsChecked", typeof( bool ), typeof (CheckControl) );

        public static readonly DependencyProperty PalettedColor1Property =
			DependencyProperty.Register( "PalettedColor1", typeof( Color ), typeof( CheckControl ) );

        public static readonly DependencyProperty PalettedColor2Property =
			DependencyProperty.Register( "PalettedColor2", typeof( Color ), typeof( CheckControl ) );

        public static readonly DependencyProperty PalettedBrush1Property =
			DependencyProperty.Register( "PalettedBrush1", typeof( Brush ), typeof( CheckControl ) );

        public static readonly DependencyProperty PalettedBrush2Property =
			DependencyProperty.Register( "PalettedBrush2", typeof( Brush ), typeof( CheckControl ) );

		#region construction and initialisation
		public CheckControl( CheckData data ) : base( data )
		{
			// PaletteIndex is a plain property, not a dependency property, so it has to be set
			// here, before OnApplyTemplate reads it in ResetPalette.
			PaletteIndex = data.PaletteIndex;
			IsChecked = data.IsChecked;
			Count = data.Count;
			MaxCount = data.MaxCount;
		}
		
        #endregion
		
		#region main functionality

        public override void OnApplyTemplate()
        {
            ResetPalette();
            base.OnApplyTemplate();
        }
				
		public Int32 MaxCount
		{
			get
			{
				return ( Int32 ) GetValue( MaxCountProperty );
			}
			set
			{
				SetValue( MaxCountProperty, value );
			}
		}
		
		public Int32 Count
		{
			get
			{
				return ( Int32 )GetValue( CountProperty );
			}
			set
			{
				SetValue( CountProperty, value );
			}
		}
		
		public Boolean IsChecked
		{
			get
			{
				return ( Boolean )GetValue( IsCheckedProperty );
			}
			set
			{
				SetValue( IsCheckedProperty, value );
			}
		}
		#endregion
		
		public void ResetPalette()
        {
            // With no palettes in the applied theme, the paletted properties keep their previous
            // values, which are their defaults on the first call.
            if ( AppliedTheme.NumberOfPalettes != 0 )
            {
                // Passing isColored true means a negative PaletteIndex gets the palette's first
                // colour and any other index wraps over the remaining ones; colour 1 is the normal
                // shade and colour 2 the highlighted one.
                PalettedColor1 = ColourHelper.GetTileColour( this, PaletteIndex, false, true );
                PalettedColor2 = ColourHelper.GetTileColour( this, PaletteIndex, true, true );

                // Each call creates new brushes from the colour values set just above, so the
                // brushes do not follow a later change to PalettedColor1 or PalettedColor2.
                PalettedBrush1 = new SolidColorBrush( PalettedColor1 );
                PalettedBrush2 = new SolidColorBrush( PalettedColor2 );
            }
        }
        
        /// <summary>
        /// Index into ColourHelper's tile palette; setting it raises no change notification.
        /// </summary>
        public Int32 PaletteIndex
        {
        	get;
        	set;
        }
        
        public Color PalettedColor1
        {
            get
            {
                return ( Color ) GetValue( PalettedColor1Property );
            }
            set
            {
                SetValue( PalettedColor1Property, value );
            }
        }
        
        public Color PalettedColor2
        {
            get
            {
                return ( Color )GetValue( PalettedColor2Property );
            }
            set
            {
                SetValue( PalettedColor2Property, value );
            }
        }
        
        public Brush PalettedBrush1
        {
            get
            {
                return ( Brush ) GetValue( PalettedBrush1Property );
            }
            set
            {
                SetValue( PalettedBrush1Property, value );
            }
        }
        
        public Brush PalettedBrush2
        {
            get
            {
                return (Brush) GetValue( PalettedBrush2Property );
            }
            set
            {
                SetValue( PalettedBrush2Property, value );
            }
        }
        
	}
}
