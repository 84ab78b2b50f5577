/* Wordwall/controls/_Parts/TileFaceSquareLayout.xaml.cs */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media.Effects;

using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.View.Play.Controls._Parts
{
    public partial class TileFaceSquareLayout :UserControl, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Pattern

        /// <summary>
        /// Raised only by the FontFamily setter, because FontFamily is a plain CLR property; the
        /// dependency properties below notify WPF bindings through the property system instead.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The empty default name tells WPF bindings that every property on the object may have
        /// changed, not just one.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName = "")
        {
            // The event is null while nothing has subscribed, for example before the XAML bindings
            // attach, so raising it is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Dependency Properties

        // All dependency properties are defined here

        public static readonly DependencyProperty DisplayTextFontProperty =
            DependencyProperty.Register(
            "DisplayTextFont",
            typeof(string),
            typeof(TileFaceSquareLayout),
            new UIPropertyMetadata(null, OnFontChanged, null));
        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; the
        /// same holds for TopTextContent and both image sources.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(TileFaceSquareLayout));

        public static readonly DependencyProperty TopTextContentProperty =
            DependencyProperty.Register("TopTextContent", typeof(string), typeof(TileFaceSquareLayout));

        public static readonly DependencyProperty ContentPanelImageSourceProperty =
            DependencyProperty.Register("ContentPanelImageSource", typeof(ImageSource), typeof(TileFaceSquareLayout));

        public static readonly DependencyProperty TopImageSourceProperty =
            DependencyProperty.Register("TopImageSource", typeof(ImageSource), typeof(TileFaceSquareLayout));

        /// <summary>
        /// Nullable so that "no cursor" can be expressed; with no metadata the default is null.
        /// </summary>
        public static readonly DependencyProperty CursorPositionProperty =
            DependencyProperty.Register("CursorPosition", typeof(int?), typeof(TileFaceSquareLayout));

        /// <summary>
        /// Defaults to black and has no change callback, so bindings read the Color value directly;
        /// TopTextColor is set up the same way.
        /// </summary>
        public static readonly DependencyProperty DisplayTextColorProperty =
            DependencyProperty.Register("DisplayTextColor", typeof(Color), typeof(TileFaceSquareLayout),
            new UIPropertyMetadata(Colors.Black, null, null));

        public static readonly DependencyProperty TopTextColorProperty =
            DependencyProperty.Register("TopTextColor", typeof(Color), typeof(TileFaceSquareLayout),
            new UIPropertyMetadata(Colors.Black, null, null));

        /// <summary>
        /// No metadata is given, so the default is the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register("Shape", typeof(TileShapeEnum), typeof(TileFaceSquareLayout));

        /// <summary>
        /// No metadata is given, so the default is false.
        /// </summary>
        public static readonly DependencyProperty IsBigBottomProperty =
           DependencyProperty.Register("IsBigBottom", typeof(bool), typeof(TileFaceSquareLayout));

        #endregion

        #region Public Behaviours

        public string DisplayTextFont
        {
            get { return (string)GetValue(DisplayTextFontProperty); }
            set { SetValue(DisplayTextFontProperty, value); }
        }

        /// <summary>
        /// WPF calls this static callback whenever DisplayTextFont changes on an instance; it casts
        /// the sender back to this control and hands the new string to the instance overload, which
        /// builds the actual FontFamily.
        /// </summary>
        private static void OnFontChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as TileFaceSquareLayout).OnFontChanged((string)e.NewValue);
        }

        #region font family
        /// <summary>
        /// Backing field for FontFamily; it stays null until a non-blank font name has been set
        /// through DisplayTextFont.
        /// </summary>
        private FontFamily fontFamily;

        public FontFamily FontFamily
        {
            get { return this.fontFamily; }
            set
            {
                this.fontFamily = value;
                this.NotifyPropertyChanged("FontFamily");
            }
        }

        /// <summary>
        /// Null, empty or whitespace names return early, so the last loaded family stays in place.
        /// Names are resolved against the application's pack base URI, so a relative reference such
        /// as "./Fonts/#Family" finds a font packaged with the application. It goes through the
        /// FontFamily setter, so bound XAML sees the new family.
        /// </summary>
        private void OnFontChanged(string font)
        {
            if (string.IsNullOrWhiteSpace(font))
                return;

            // A name like "Arial" resolves as a system font, while a name with a path and "#" part
            // is looked up relative to the base URI; building a new object each time raises
            // PropertyChanged even if the name repeats.
            this.FontFamily = new FontFamily(new Uri("pack://application:,,,/"), font);
        }
        #endregion

        public string TextContent
        {
            get { return (string)GetValue(TextContentProperty); }
            set { SetValue(TextContentProperty, value); }
        }

        public string TopTextContent
        {
            get { return (string)GetValue(TopTextContentProperty); }
            set { SetValue(TopTextContentProperty, value); }
        }

        public ImageSource ContentPanelImageSource
        {
            get { return (ImageSource)GetValue(ContentPanelImageSourceProperty); }
            set { SetValue(ContentPanelImageSourceProperty, value); }
        }

        public ImageSource TopImageSource
        {
            get { return (ImageSource)GetValue(TopImageSourceProperty); }
            set { SetValue(TopImageSourceProperty, value); }
        }
        public int? CursorPosition
        {
            get { return (int?)GetValue(CursorPositionProperty); }
            set { SetValue(CursorPositionProperty, value); }
        }

        public Color DisplayTextColor
        {
            get { return (Color)GetValue(DisplayTextColorProperty); }
            set { SetValue(DisplayTextColorProperty, value); }
        }

        public Color TopTextColor
        {
            get { return (Color)GetValue(TopTextColorProperty); }
            set { SetValue(TopTextColorProperty, value); }
        }
        public TileShapeEnum Shape
        {
            get { return (TileShapeEnum)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }

        public bool IsBigBottom
        {
            get { return (bool)GetValue(IsBigBottomProperty); }
            set { SetValue(IsBigBottomProperty, value); }
        }
        #endregion

        #region Constructors

        public TileFaceSquareLayout()
        {
            // Pointing DataContext at the control itself lets the XAML bind by path to
            // TextContent, FontFamily and the other properties here. It also means an inherited
            // DataContext from the parent no longer reaches this control's children. It is set
            // before InitializeComponent, so the bindings created there already find their source.
            this.DataContext = this;
            // Loads the XAML markup for this control and wires up its named elements and bindings.
            InitializeComponent();
        }

        #endregion
    }
}
