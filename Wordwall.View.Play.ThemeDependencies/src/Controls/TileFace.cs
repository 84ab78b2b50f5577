/*
 * Holds a tile face's display values as dependency properties for the face's own template to bind
 * to. It also holds three flags, set in the theme's XAML, that mark the face as a target for
 * highlight, obscure and buzz events, and it defines five routed events that use direct routing,
 * so only handlers and triggers on the face itself see them. Canvas looks up the sketch part anew
 * on each read. ResetText calls ResetRenderer on each DisplayText that FindAllChildren returns for
 * the face.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// One face of a tile, the template part "Front" or "Back" of a TileControl. The tile copies its
    /// values onto the face; the face's own template binds to them.
    /// </summary>
    public class TileFace : Control
    {
        #region Values set by the tile

        /// <summary>
        /// These values are registered without metadata, so each starts at its type's default (0,
        /// false, null or the enum's zero member) and has no change callback; setting one only
        /// updates whatever the template binds to it.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(TileFace));

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        /// <summary>
        /// An int like Index, starting at 0 until the tile sets it; the face itself does nothing
        /// with it but expose it to the template.
        /// </summary>
        public static readonly DependencyProperty PaletteIndexProperty =
            DependencyProperty.Register("PaletteIndex", typeof(int), typeof(TileFace));

        public int PaletteIndex
        {
            get { return (int)GetValue(PaletteIndexProperty); }
            set { SetValue(PaletteIndexProperty, value); }
        }

        /// <summary>
        /// Fill1 and Fill2 start as null, so a template that binds a Fill or Background to them
        /// draws nothing there until the tile copies brushes across.
        /// </summary>
        public static readonly DependencyProperty Fill1Property =
            DependencyProperty.Register("Fill1", typeof(Brush), typeof(TileFace));

        public Brush Fill1
        {
            get { return (Brush)GetValue(Fill1Property); }
            set { SetValue(Fill1Property, value); }
        }

        public static readonly DependencyProperty Fill2Property =
            DependencyProperty.Register("Fill2", typeof(Brush), typeof(TileFace));

        public Brush Fill2
        {
            get { return (Brush)GetValue(Fill2Property); }
            set { SetValue(Fill2Property, value); }
        }

        public static readonly DependencyProperty IsReverseMarkedProperty =
            DependencyProperty.Register("IsReverseMarked", typeof(bool), typeof(TileFace));

        public bool IsReverseMarked
        {
            get { return (bool)GetValue(IsReverseMarkedProperty); }
            set { SetValue(IsReverseMarkedProperty, value); }
        }

        /// <summary>
        /// Changing the text raises no callback on the face; ResetText below is the face's own way
        /// to make its DisplayText children take it up again.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
            DependencyProperty.Register("TextContent", typeof(string), typeof(TileFace));

        public string TextContent
        {
            get { return (string)GetValue(TextContentProperty); }
            set { SetValue(TextContentProperty, value); }
        }

        /// <summary>
        /// Nullable, so the default is null rather than 0, and the template can tell the two apart.
        /// </summary>
        public static readonly DependencyProperty CursorPositionProperty =
            DependencyProperty.Register("CursorPosition", typeof(int?), typeof(TileFace));

        public int? CursorPosition
        {
            get { return (int?)GetValue(CursorPositionProperty); }
            set { SetValue(CursorPositionProperty, value); }
        }

        /// <summary>
        /// Typed as BitmapImage, so only BitmapImage values are accepted here; other BitmapSource
        /// kinds are rejected by the property's type check.
        /// </summary>
        public static readonly DependencyProperty ImageContentProperty =
            DependencyProperty.Register("ImageContent", typeof(BitmapImage), typeof(TileFace));

        public BitmapImage ImageContent
        {
            get { return (BitmapImage)GetValue(ImageContentProperty); }
            set { SetValue(ImageContentProperty, value); }
        }

        public static readonly DependencyProperty TopImageContentProperty =
            DependencyProperty.Register("TopImageContent", typeof(BitmapImage), typeof(TileFace));

        public BitmapImage TopImageContent
        {
            get { return (BitmapImage)GetValue(TopImageContentProperty); }
            set { SetValue(TopImageContentProperty, value); }
        }

        public static readonly DependencyProperty AspectProperty =
            DependencyProperty.Register("Aspect", typeof(TileShapeEnum), typeof(TileFace));

        public TileShapeEnum Aspect
        {
            get { return (TileShapeEnum)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        /// <summary>
        /// Nullable, unlike Aspect: a face starts with no circular type at all instead of the
        /// enum's zero member.
        /// </summary>
        public static readonly DependencyProperty CircularTileTypeProperty =
            DependencyProperty.Register("CircularTileType", typeof(CircularTileShapeEnum?), typeof(TileFace));

        public CircularTileShapeEnum? CircularTileType
        {
            get { return (CircularTileShapeEnum?)GetValue(CircularTileTypeProperty); }
            set { SetValue(CircularTileTypeProperty, value); }
        }

        public static readonly DependencyProperty TopTextProperty =
            DependencyProperty.Register("TopText", typeof(string), typeof(TileFace));

        public string TopText
        {
            get { return (string)GetValue(TopTextProperty); }
            set { SetValue(TopTextProperty, value); }
        }

        public static readonly DependencyProperty BottomTextProperty =
            DependencyProperty.Register("BottomText", typeof(string), typeof(TileFace));

        public string BottomText
        {
            get { return (string)GetValue(BottomTextProperty); }
            set { SetValue(BottomTextProperty, value); }
        }

        public static readonly DependencyProperty IsBigBottomProperty =
            DependencyProperty.Register("IsBigBottom", typeof(bool), typeof(TileFace));

        public bool IsBigBottom
        {
            get { return (bool)GetValue(IsBigBottomProperty); }
            set { SetValue(IsBigBottomProperty, value); }
        }

        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register("Glyph", typeof(GlyphEnum), typeof(TileFace));

        public GlyphEnum Glyph
        {
            get { return (GlyphEnum)GetValue(GlyphProperty); }
            set { SetValue(GlyphProperty, value); }
        }

        #endregion

        #region Event routing flags (set in the theme's XAML)

        /// <summary>
        /// Whether the tile forwards its highlight events to this face.
        /// </summary>
        public static readonly DependencyProperty IsHighlightEventTargetProperty =
            DependencyProperty.Register("IsHighlightEventTarget", typeof(bool), typeof(TileFace));

        /// <summary>
        /// The face never reads these three flags itself; they only carry a per-face choice made in
        /// the theme's XAML.
        /// </summary>
        public bool IsHighlightEventTarget
        {
            get { return (bool)GetValue(IsHighlightEventTargetProperty); }
            set { SetValue(IsHighlightEventTargetProperty, value); }
        }

        public static readonly DependencyProperty IsObscureEventTargetProperty =
            DependencyProperty.Register("IsObscureEventTarget", typeof(bool), typeof(TileFace));

        public bool IsObscureEventTarget
        {
            get { return (bool)GetValue(IsObscureEventTargetProperty); }
            set { SetValue(IsObscureEventTargetProperty, value); }
        }

        public static readonly DependencyProperty IsBuzzEventTargetProperty =
            DependencyProperty.Register("IsBuzzEventTarget", typeof(bool), typeof(TileFace));

        public bool IsBuzzEventTarget
        {
            get { return (bool)GetValue(IsBuzzEventTargetProperty); }
            set { SetValue(IsBuzzEventTargetProperty, value); }
        }

        #endregion

        #region Routed events

        /// <summary>
        /// Direct routing means the event neither bubbles nor tunnels, so a handler or EventTrigger
        /// must sit on the face itself. There are no CLR event wrappers, so handlers are attached
        /// with AddHandler or through XAML triggers.
        /// </summary>
        public static readonly RoutedEvent HighlightOnEvent =
            EventManager.RegisterRoutedEvent("HighlightOn", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TileFace));

        public static readonly RoutedEvent HighlightOffEvent =
            EventManager.RegisterRoutedEvent("HighlightOff", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TileFace));

        public static readonly RoutedEvent ObscureOnEvent =
            EventManager.RegisterRoutedEvent("ObscureOn", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TileFace));

        public static readonly RoutedEvent ObscureOffEvent =
            EventManager.RegisterRoutedEvent("ObscureOff", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TileFace));

        public static readonly RoutedEvent BuzzEvent =
            EventManager.RegisterRoutedEvent("Buzz", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TileFace));

        #endregion

        /// <summary>
        /// The face template's SketchCanvas part "Canvas", on sketch faces; otherwise null.
        /// </summary>
        public SketchCanvas Canvas
        {
            // GetTemplateChild gives null before the template is applied, and the as-cast gives
            // null when the part is not a SketchCanvas, so callers must check for null. The lookup
            // runs again on every read.
            get { return GetTemplateChild("Canvas") as SketchCanvas; }
        }

        /// <summary>
        /// Makes every DisplayText of the face take the current TextContent again and redraw.
        /// </summary>
        public void ResetText()
        {
            // A face without any DisplayText makes this a no-op.
            foreach (DisplayText text in this.FindAllChildren<DisplayText>())
            {
                text.ResetRenderer();
            }
        }
    }
}
