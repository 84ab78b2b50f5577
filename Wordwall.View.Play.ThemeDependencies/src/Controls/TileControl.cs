/*
 * Implements a two-sided WPF tile whose content, shape and colouring live in dependency
 * properties, filled from a TileData in the constructor. OnApplyTemplate looks up the template
 * parts "Front" and "Back" as TileFace instances and copies the primary values to the front and
 * the secondary values to the back. After that, change callbacks forward index, palette, fill,
 * glyph, top-text and bottom-text changes to whichever face exists. Main text, images and cursor
 * reach the faces again only through ResetFront and ResetBack. Highlight, obscure and buzz events
 * raised on the tile are passed on to faces that declare themselves targets, and obscure and buzz
 * go only to the face named by FaceShown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.View.Play.Controls.Helpers;
using MILATOR.Wordwall.View.Toolbox.UI;

namespace MILATOR.Wordwall.View.Play.Controls
{

    /// <summary>
    /// The faces cannot be reached until the template is applied, so most state is held here and
    /// copied into them. Anything that changes before OnApplyTemplate only lands on the tile's own
    /// properties.
    /// </summary>
    public class TileControl : ObjectControl
    {
        /// <summary>
        /// Both fields stay null until OnApplyTemplate, and also when the template has no part of
        /// that name or the part is not a TileFace. Every member that touches them checks for null
        /// first, so calls made before the template is applied do nothing.
        /// </summary>
        protected TileFace frontFace, backFace;

        #region Properties

        /// <summary>
        /// Every value is set before any template exists. The change callbacks that fire here find
        /// both faces null and do nothing, and OnApplyTemplate later copies the stored values into
        /// the faces. The order of these assignments therefore has no effect on the faces.
        /// </summary>
        public TileControl(TileData tile)
            : base(tile)
        {
            Shape = tile.Shape;
            CircularTileType = tile.CircularTileType;
            PaletteIndex = tile.PaletteIndex;

            PrimaryTextContent = tile.PrimaryText;
            SecondaryTextContent = tile.SecondaryText;

            PrimaryBottomText = tile.PrimaryBottomText;
            SecondaryBottomText = tile.SecondaryBottomText;

            PrimaryGlyph = tile.PrimaryGlyph;
            SecondaryGlyph = tile.SecondaryGlyph;

            PrimaryTopText = tile.PrimaryTopText;
            SecondaryTopText = tile.SecondaryTopText;

            IsFrontColored = tile.IsFrontColored;
            IsBackColored = tile.IsBackColored;
            IsEliminated = tile.IsEliminated;

            HasNoMargins = tile.HasNoMargins;
            IsBigBottom = tile.IsBigBottom;

            // CursorPosition is nullable, so a tile without a cursor passes null on to both faces.
            CursorPosition = tile.CursorPosition;

            IsEliminated = tile.IsEliminated;
            FaceShown = tile.FaceShown;
            IsObscured = tile.IsObscured;


            // A missing image leaves the matching property at its default of null, so the face
            // shows no image. Each present image is converted through GetBitmapImage and cast to
            // BitmapImage, which throws if the result is some other ImageSource type.
            if (tile.PrimaryImage != null)
            {
                PrimaryImageContent = (BitmapImage)tile.PrimaryImage.GetBitmapImage();
            }

            if (tile.SecondaryImage != null)
            {
                SecondaryImageContent = (BitmapImage)tile.SecondaryImage.GetBitmapImage();
            }

            if (tile.TopImage != null)
            {
                TopImageContent = (BitmapImage)tile.TopImage.GetBitmapImage();
            }
        }

        /// <summary>
        /// Swaps visibility directly instead of raising FlipToBackEvent, so no animation runs.
        /// FaceShown is left unchanged, so obscure and buzz relays still follow the old value until
        /// someone updates it. Hidden keeps the front face's layout space, which Collapsed would
        /// not.
        /// </summary>
        public void ForceFlipToBack()
        {
            if (frontFace != null)
            {
                frontFace.Visibility = Visibility.Hidden;
            }

            if (backFace != null)
            {
                backFace.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// WPF reports an explicit Width that was never set as NaN, so this is true only when a
        /// front face exists and has a fixed width. With no front face it returns false rather than
        /// throwing.
        /// </summary>
        public bool IsFaceWidthSet
        {
            get
            {
                return frontFace == null ? false : !double.IsNaN(frontFace.Width);
            }
        }

        /// <summary>
        /// Returns the front face's declared Width, not its rendered size, so the value is NaN when
        /// no width was set; check IsFaceWidthSet first. The result is 0.0 when there is no front
        /// face yet.
        /// </summary>
        public double FaceWidth
        {
            get
            {
                return frontFace == null ? 0.0 : frontFace.Width;
            }
        }

        /// <summary>
        /// Like FaceWidth, this returns the declared Height, which may be NaN, or 0.0 before the
        /// template is applied. No companion check exists for height.
        /// </summary>
        public double FaceHeight
        {
            get
            {
                return frontFace == null ? 0.0 : frontFace.Height;
            }
        }

        /// <summary>
        /// Re-pushes the primary content that has no change callback: main text, image, top image
        /// and cursor. Top and bottom text are pushed again as well. Glyph, fills and palette index
        /// are not touched because their callbacks already keep the face current.
        /// </summary>
        public void ResetFront()
        {
            if (frontFace != null)
            {
                frontFace.TopImageContent = TopImageContent;
                frontFace.TextContent = PrimaryTextContent;
                frontFace.BottomText = PrimaryBottomText;
                frontFace.TopText = PrimaryTopText;
                frontFace.ImageContent = PrimaryImageContent;
                frontFace.CursorPosition = CursorPosition;
                // A face containing a ContentPanel gets a fresh arrange pass so the new content is
                // laid out. A face without one is told to rebuild its text through ResetText
                // instead.
                var contentPanel =
                    frontFace.TryFindChild<ContentPanel>();
                if (contentPanel != null)
                {
                    contentPanel.InvalidateArrange();
                }
                else
                    frontFace.ResetText();
            }
        }

        /// <summary>
        /// Pushes only the secondary main text, secondary image and cursor. Back top and bottom
        /// text rely on their own change callbacks, and the back face never receives
        /// TopImageContent.
        /// </summary>
        public void ResetBack()
        {
            if (backFace != null)
            {
                backFace.TextContent = SecondaryTextContent;
                backFace.ImageContent = SecondaryImageContent;
                backFace.CursorPosition = CursorPosition;
                // The same choice as in ResetFront: a ContentPanel is re-arranged, otherwise
                // ResetText redraws the text.
                var contentPanel =
                    backFace.TryFindChild<ContentPanel>();
                if (contentPanel != null)
                {
                    contentPanel.InvalidateArrange();
                }
                else
                    backFace.ResetText();
            }
        }

        /// <summary>
        /// Uses rendered sizes, so before the first layout pass both are 0 and the double division
        /// gives NaN. A zero height with a nonzero width gives positive infinity. For example, 200
        /// by 100 gives 2.0.
        /// </summary>
        public double AspectRatio
        {
            get
            {
                return ActualWidth / ActualHeight;
            }
        }


        /// <summary>
        /// A plain CLR property, not a dependency property, so it raises no change notification and
        /// bindings will not see later updates.
        /// </summary>
        public bool HasNoMargins { get; set; }

        #endregion

        /// <summary>
        /// Overrides the base value with a fixed 1 for every tile, whatever its content or state.
        /// </summary>
        public override int IntrinsicZOrder
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// ResetPalette runs first, so the paletted and uncoloured colours and brushes already
        /// match the current palette index when the faces are filled and the template's bindings
        /// resolve.
        /// </summary>
        public override void OnApplyTemplate()
        {
            ResetPalette();

            // GetTemplateChild returns null for a missing part, and the as cast turns a part of
            // the wrong type into null. Either way the matching block below is skipped.
            frontFace = GetTemplateChild("Front") as TileFace;
            backFace = GetTemplateChild("Back") as TileFace;

            if (frontFace != null)
            {
                frontFace.Index = Index;
                // A face shows the palette only when it is coloured and an index exists. For
                // example, IsFrontColored true with PaletteIndex 3 gives 3, while IsFrontColored
                // false or PaletteIndex null gives 0. OnPaletteIndexChanged applies the same rule
                // later.
                frontFace.PaletteIndex = IsFrontColored && PaletteIndex.HasValue ? PaletteIndex.Value : 0;
                frontFace.Fill1 = FrontFill1;
                frontFace.Fill2 = FrontFill2;
                frontFace.IsReverseMarked = IsReverseMarked;

                frontFace.TextContent = PrimaryTextContent;
                frontFace.CursorPosition = CursorPosition;
                frontFace.ImageContent = PrimaryImageContent;
                frontFace.TopImageContent = TopImageContent;
                frontFace.Aspect = Shape;
                frontFace.CircularTileType = CircularTileType;

                frontFace.TopText = PrimaryTopText;
                frontFace.BottomText = PrimaryBottomText;

                frontFace.IsBigBottom = IsBigBottom;

                frontFace.Glyph = PrimaryGlyph;

                // Highlight is relayed whichever face is showing, so a target face on the hidden
                // side is highlighted too.
                if (frontFace.IsHighlightEventTarget)
                {
                    HighlightOn += (sender, e) => frontFace.RaiseEvent(new RoutedEventArgs(TileFace.HighlightOnEvent));
                    HighlightOff += (sender, e) => frontFace.RaiseEvent(new RoutedEventArgs(TileFace.HighlightOffEvent));
                }

                if (frontFace.IsObscureEventTarget)
                {
                    // FaceShown is read when the event fires, not when the handler is attached, so
                    // changing FaceShown later redirects which face gets obscured.
                    ObscureOn += (sender, e) =>
                                     {
                                         if (FaceShown == FaceEnum.Front)
                                             frontFace.RaiseEvent(new RoutedEventArgs(TileFace.ObscureOnEvent));
                                     };

                    ObscureOff += (sender, e) =>
                                      {
                                          if (FaceShown == FaceEnum.Front)
                                              frontFace.RaiseEvent(new RoutedEventArgs(TileFace.ObscureOffEvent));
                                      };
                }

                // The tile's own Buzz routed event drives this handler, which raises the face's
                // BuzzEvent only when the front is showing.
                if (frontFace.IsBuzzEventTarget)
                {
                    Buzz +=
                        (sender, e) =>
                            {
                                if (FaceShown == FaceEnum.Front)
                                    frontFace.RaiseEvent(new RoutedEventArgs(TileFace.BuzzEvent));
                            };
                }
            }

            // Mirrors the front setup with the secondary values and BackFill brushes. The back
            // face receives no top image.
            if (backFace != null)
            {
                backFace.Index = Index;
                // Uses IsBackColored, so a tile can be coloured on one side only. For example,
                // IsFrontColored true and IsBackColored false with PaletteIndex 2 gives the front
                // 2 and the back 0.
                backFace.PaletteIndex = IsBackColored && PaletteIndex.HasValue ? PaletteIndex.Value : 0;
                backFace.Aspect = Shape;
                backFace.CircularTileType = CircularTileType;
                backFace.Fill1 = BackFill1;
                backFace.Fill2 = BackFill2;
                backFace.IsReverseMarked = IsReverseMarked;

                backFace.TextContent = SecondaryTextContent;
                backFace.CursorPosition = CursorPosition;
                backFace.ImageContent = SecondaryImageContent;

                backFace.Glyph = SecondaryGlyph;

                backFace.IsBigBottom = IsBigBottom;

                backFace.BottomText = SecondaryBottomText;
                backFace.TopText = SecondaryTopText;

                if (backFace.IsHighlightEventTarget)
                {
                    HighlightOn += (sender, e) => backFace.RaiseEvent(new RoutedEventArgs(TileFace.HighlightOnEvent));
                    HighlightOff += (sender, e) => backFace.RaiseEvent(new RoutedEventArgs(TileFace.HighlightOffEvent));
                }

                // Obscure and buzz for the back run only when FaceShown is Back, so at most one
                // face reacts to each such event.
                if (backFace.IsObscureEventTarget)
                {
                    ObscureOn += (sender, e) =>
                    {
                        if (FaceShown == FaceEnum.Back)
                            backFace.RaiseEvent(new RoutedEventArgs(TileFace.ObscureOnEvent));
                    };

                    ObscureOff += (sender, e) =>
                    {
                        if (FaceShown == FaceEnum.Back)
                            backFace.RaiseEvent(new RoutedEventArgs(TileFace.ObscureOffEvent));
                    };
                }

                if (backFace.IsBuzzEventTarget)
                {
                    Buzz +=
                        (sender, e) =>
                        {
                            if (FaceShown == FaceEnum.Back)
                                backFace.RaiseEvent(new RoutedEventArgs(TileFace.BuzzEvent));
                        };
                }
            }
            // The base implementation runs after both faces have been filled.
            base.OnApplyTemplate();
        }

        #region Dependency properties

        /// <summary>
        /// Has no change callback: it is copied into both faces only inside OnApplyTemplate, so a
        /// later change reaches them only through template bindings.
        /// </summary>
        public static readonly DependencyProperty IsBigBottomProperty =
            DependencyProperty.Register("IsBigBottom", typeof(bool), typeof(TileControl));

        public bool IsBigBottom
        {
            get
            {
                return (bool)GetValue(IsBigBottomProperty);
            }
            set
            {
                SetValue(IsBigBottomProperty, value);
            }
        }

        /// <summary>
        /// Never set from TileData; it is copied into both faces at template time and has no
        /// callback to pass on later changes.
        /// </summary>
        public static readonly DependencyProperty IsReverseMarkedProperty =
            DependencyProperty.Register("IsReverseMarked", typeof(bool), typeof(TileControl));

        public bool IsReverseMarked
        {
            get
            {
                return (bool)GetValue(IsReverseMarkedProperty);
            }
            set
            {
                SetValue(IsReverseMarkedProperty, value);
            }
        }


        public static readonly DependencyProperty FrontFaceStyleProperty =
            DependencyProperty.Register("FrontFaceStyle", typeof(Style), typeof(TileControl));

        public Style FrontFaceStyle
        {
            get
            {
                return (Style)GetValue(FrontFaceStyleProperty);
            }
            set
            {
                SetValue(FrontFaceStyleProperty, value);
            }
        }


        public static readonly DependencyProperty BackFaceStyleProperty =
            DependencyProperty.Register("BackFaceStyle", typeof(Style), typeof(TileControl));

        public Style BackFaceStyle
        {
            get
            {
                return (Style)GetValue(BackFaceStyleProperty);
            }
            set
            {
                SetValue(BackFaceStyleProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Returns the primary text, which is null when the tile has none because the property
        /// defaults to null.
        /// </summary>
        public override string ToString()
        {
            return PrimaryTextContent;
        }

        #region Events

        /// <summary>
        /// The add and remove accessors only attach handlers to the registered routed event.
        /// Nothing in this class raises Eliminate.
        /// </summary>
        public event RoutedEventHandler Eliminate
        {
            add
            {
                AddHandler(EliminateEvent, value);
            }
            remove
            {
                RemoveHandler(EliminateEvent, value);
            }
        }

        /// <summary>
        /// Every routed event here uses Bubble, so a handler on any ancestor element receives it
        /// after the tile's own handlers.
        /// </summary>
        public static readonly RoutedEvent EliminateEvent = EventManager.RegisterRoutedEvent("Eliminate",
                                                                              RoutingStrategy.Bubble,
                                                                              typeof(RoutedEventHandler),
                                                                              typeof(TileControl));

        public event RoutedEventHandler FlipToBack
        {
            add
            {
                AddHandler(FlipToBackEvent, value);
            }
            remove
            {
                RemoveHandler(FlipToBackEvent, value);
            }
        }

        /// <summary>
        /// The animated flip is expected to run in response to this event. ForceFlipToBack does not
        /// raise it.
        /// </summary>
        public static readonly RoutedEvent FlipToBackEvent = EventManager.RegisterRoutedEvent("FlipToBack",
                                                                              RoutingStrategy.Bubble,
                                                                              typeof(RoutedEventHandler),
                                                                              typeof(TileControl));

        public event RoutedEventHandler FlipToFront
        {
            add
            {
                AddHandler(FlipToFrontEvent, value);
            }
            remove
            {
                RemoveHandler(FlipToFrontEvent, value);
            }
        }

        public static readonly RoutedEvent FlipToFrontEvent = EventManager.RegisterRoutedEvent("FlipToFront",
                                                                              RoutingStrategy.Bubble,
                                                                              typeof(RoutedEventHandler),
                                                                              typeof(TileControl));

        public event RoutedEventHandler InstantFlipToBack
        {
            add
            {
                AddHandler(InstantFlipToBackEvent, value);
            }
            remove
            {
                RemoveHandler(InstantFlipToBackEvent, value);
            }
        }

        /// <summary>
        /// The instant flip events are registered separately from the animated ones, so handlers
        /// can tell the two apart.
        /// </summary>
        public static readonly RoutedEvent InstantFlipToBackEvent =
            EventManager.RegisterRoutedEvent("InstantFlipToBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(TileControl));

        public event RoutedEventHandler InstantFlipToFront
        {
            add
            {
                AddHandler(InstantFlipToFrontEvent, value);
            }
            remove
            {
                RemoveHandler(InstantFlipToFrontEvent, value);
            }
        }

        public static readonly RoutedEvent InstantFlipToFrontEvent =
            EventManager.RegisterRoutedEvent("InstantFlipToFront", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(TileControl));

        public event RoutedEventHandler DragStarting
        {
            add
            {
                AddHandler(DragStartingEvent, value);
            }
            remove
            {
                RemoveHandler(DragStartingEvent, value);
            }
        }

        /// <summary>
        /// The drag events bubble like the others. IsDragging is a separate property and is not
        /// changed when they are raised.
        /// </summary>
        public static readonly RoutedEvent DragStartingEvent =
            EventManager.RegisterRoutedEvent("DragStarting", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(TileControl));

        public event RoutedEventHandler DragStopped
        {
            add
            {
                AddHandler(DragStoppedEvent, value);
            }
            remove
            {
                RemoveHandler(DragStoppedEvent, value);
            }
        }

        public static readonly RoutedEvent DragStoppedEvent =
            EventManager.RegisterRoutedEvent("DragStopped", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(TileControl));

        /// <summary>
        /// OnApplyTemplate attaches handlers through this accessor, so raising BuzzEvent on the
        /// tile passes it on to the face that is showing.
        /// </summary>
        public event RoutedEventHandler Buzz
        {
            add
            {
                AddHandler(BuzzEvent, value);
            }
            remove
            {
                RemoveHandler(BuzzEvent, value);
            }
        }

        public static readonly RoutedEvent BuzzEvent =
            EventManager.RegisterRoutedEvent("Buzz", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(TileControl));

        #endregion

        /// <summary>
        /// Copied into each face's Aspect only at template time. It has no change callback.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register("Shape", typeof(TileShapeEnum), typeof(TileControl));
        public TileShapeEnum Shape
        {
            get
            {
                return (TileShapeEnum)GetValue(ShapeProperty);
            }
            set
            {
                SetValue(ShapeProperty, value);
            }
        }

        /// <summary>
        /// Nullable, so a null value reaches the faces for tiles that have no circular type.
        /// </summary>
        public static readonly DependencyProperty CircularTileTypeProperty =
           DependencyProperty.Register("CircularTileType", typeof(CircularTileShapeEnum?), typeof(TileControl));
        public CircularTileShapeEnum? CircularTileType
        {
            get
            {
                return (CircularTileShapeEnum?)GetValue(CircularTileTypeProperty);
            }
            set
            {
                SetValue(CircularTileTypeProperty, value);
            }
        }

        /// <summary>
        /// Registered with no metadata, so it defaults to Visibility.Visible, the enum's zero
        /// value, until a template or caller sets it.
        /// </summary>
        public static readonly DependencyProperty FrontContentVisibilityProperty =
            DependencyProperty.Register("FrontContentVisibility", typeof(Visibility), typeof(TileControl));
        public Visibility FrontContentVisibility
        {
            get
            {
                return (Visibility)GetValue(FrontContentVisibilityProperty);
            }
            set
            {
                SetValue(FrontContentVisibilityProperty, value);
            }
        }

        public static readonly DependencyProperty BackContentVisibilityProperty =
            DependencyProperty.Register("BackContentVisibility", typeof(Visibility), typeof(TileControl));
        public Visibility BackContentVisibility
        {
            get
            {
                return (Visibility)GetValue(BackContentVisibilityProperty);
            }
            set
            {
                SetValue(BackContentVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Pushed into the faces by OnApplyTemplate, ResetFront and ResetBack only. Without a
        /// callback, setting it alone does not move a face's cursor.
        /// </summary>
        public static readonly DependencyProperty CursorPositionProperty =
           DependencyProperty.Register("CursorPosition", typeof(int?), typeof(TileControl));
        public int? CursorPosition
        {
            get
            {
                return (int?)GetValue(CursorPositionProperty);
            }
            set
            {
                SetValue(CursorPositionProperty, value);
            }
        }

        /// <summary>
        /// Read at event time by the obscure and buzz relays to choose the target face. Nothing in
        /// this class updates it after construction.
        /// </summary>
        public FaceEnum FaceShown { get; set; }
        /// <summary>
        /// A plain property that is set twice in the constructor and raises no change notification.
        /// </summary>
        public bool IsEliminated { get; set; }

        /// <summary>
        /// Does nothing when the applied theme has no palettes, and every colour and brush then
        /// keeps its earlier value. Changing PaletteIndex or the coloured flags does not call this
        /// method, so callers must run it again to refresh colours.
        /// </summary>
        public void ResetPalette()
        {
            if (AppliedTheme.NumberOfPalettes != 0)
            {
                // The paletted pair is computed when at least one face is coloured. Colour 1
                // passes false and colour 2 passes true as the third argument, and both pass true
                // as the fourth.
                if (IsFrontColored || IsBackColored)
                {
                    PalettedColor1 = ColourHelper.GetTileColour(this, PaletteIndex, false, true);
                    PalettedColor2 = ColourHelper.GetTileColour(this, PaletteIndex, true, true);

                    // New brushes are created on each reset instead of changing the old ones, so
                    // bindings see a property change.
                    PalettedBrush1 = new System.Windows.Media.SolidColorBrush(PalettedColor1);
                    PalettedBrush2 = new System.Windows.Media.SolidColorBrush(PalettedColor2);
                }

                // The uncoloured pair is computed when at least one face is uncoloured, with false
                // as the fourth argument. Mixed flags compute both pairs, and two coloured faces
                // leave the uncoloured pair untouched.
                if (!IsFrontColored || !IsBackColored)
                {
                    UncoloredColor1 = ColourHelper.GetTileColour(this, PaletteIndex, false, false);
                    UncoloredColor2 = ColourHelper.GetTileColour(this, PaletteIndex, true, false);

                    UncoloredBrush1 = new System.Windows.Media.SolidColorBrush(UncoloredColor1);
                    UncoloredBrush2 = new System.Windows.Media.SolidColorBrush(UncoloredColor2);
                }
            }
        }

        #region Palette and content properties

        /// <summary>
        /// Defaults to true. It shares OnPaletteIndexChanged, so toggling it re-derives the face's
        /// palette index at once.
        /// </summary>
        public static readonly DependencyProperty IsFrontColoredProperty =
                    DependencyProperty.Register("IsFrontColored", typeof(bool), typeof(TileControl),
                    new PropertyMetadata(true, OnPaletteIndexChanged));
        public bool IsFrontColored
        {
            get
            {
                return (bool)GetValue(IsFrontColoredProperty);
            }
            set
            {
                SetValue(IsFrontColoredProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true and uses the same callback, which gives the back face its palette index
        /// or 0.
        /// </summary>
        public static readonly DependencyProperty IsBackColoredProperty =
            DependencyProperty.Register("IsBackColored", typeof(bool), typeof(TileControl),
            new PropertyMetadata(true, OnPaletteIndexChanged));
        public bool IsBackColored
        {
            get
            {
                return (bool)GetValue(IsBackColoredProperty);
            }
            set
            {
                SetValue(IsBackColoredProperty, value);
            }
        }

        /// <summary>
        /// Defaults to 0. OnIndexChanged copies every new value into both faces.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
                            DependencyProperty.Register("Index", typeof(int), typeof(TileControl),
                            new PropertyMetadata(0, OnIndexChanged));
        public int Index
        {
            get
            {
                return (int)GetValue(IndexProperty);
            }
            set
            {
                SetValue(IndexProperty, value);
            }
        }

        /// <summary>
        /// The hard cast assumes the callback is only ever registered on TileControl, which holds
        /// because IndexProperty is owned by this class.
        /// </summary>
        static void OnIndexChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var tile = (TileControl)o;

            if (tile.frontFace != null)
            {
                tile.frontFace.Index = tile.Index;
            }

            if (tile.backFace != null)
            {
                tile.backFace.Index = tile.Index;
            }
        }

        /// <summary>
        /// Defaults to null, which every face maps to palette index 0 whether or not it is
        /// coloured.
        /// </summary>
        public static readonly DependencyProperty PaletteIndexProperty =
           DependencyProperty.Register("PaletteIndex", typeof(int?), typeof(TileControl),
           new PropertyMetadata(null, OnPaletteIndexChanged));
        public int? PaletteIndex
        {
            get
            {
                return (int?)GetValue(PaletteIndexProperty);
            }
            set
            {
                SetValue(PaletteIndexProperty, value);
            }
        }

        /// <summary>
        /// Runs for PaletteIndex, IsFrontColored and IsBackColored changes alike, so any of them
        /// recomputes both faces. It reads the current property values instead of e.NewValue
        /// because the changed property may be either flag.
        /// </summary>
        private static void OnPaletteIndexChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var tile = (TileControl)o;

            if (tile.frontFace != null)
            {
                tile.frontFace.PaletteIndex = tile.IsFrontColored && tile.PaletteIndex.HasValue ? tile.PaletteIndex.Value : 0;
            }

            if (tile.backFace != null)
            {
                tile.backFace.PaletteIndex = tile.IsBackColored && tile.PaletteIndex.HasValue ? tile.PaletteIndex.Value : 0;
            }
        }

        /// <summary>
        /// Written by ResetPalette from the theme palette. It keeps its last value when the theme
        /// has no palettes or when both faces are uncoloured.
        /// </summary>
        public static readonly DependencyProperty PalettedColor1Property =
                   DependencyProperty.Register("PalettedColor1", typeof(System.Windows.Media.Color), typeof(TileControl));
        public System.Windows.Media.Color PalettedColor1
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(PalettedColor1Property);
            }
            set
            {
                SetValue(PalettedColor1Property, value);
            }
        }

        public static readonly DependencyProperty PalettedColor2Property =
           DependencyProperty.Register("PalettedColor2", typeof(System.Windows.Media.Color), typeof(TileControl));
        public System.Windows.Media.Color PalettedColor2
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(PalettedColor2Property);
            }
            set
            {
                SetValue(PalettedColor2Property, value);
            }
        }

        /// <summary>
        /// A SolidColorBrush built from PalettedColor1 in ResetPalette, so it changes only when
        /// that method runs.
        /// </summary>
        public static readonly DependencyProperty PalettedBrush1Property =
                   DependencyProperty.Register("PalettedBrush1", typeof(Brush), typeof(TileControl));
        public Brush PalettedBrush1
        {
            get
            {
                return (Brush)GetValue(PalettedBrush1Property);
            }
            set
            {
                SetValue(PalettedBrush1Property, value);
            }
        }
        public static readonly DependencyProperty PalettedBrush2Property =
                            DependencyProperty.Register("PalettedBrush2", typeof(Brush), typeof(TileControl));
        public Brush PalettedBrush2
        {
            get
            {
                return (Brush)GetValue(PalettedBrush2Property);
            }
            set
            {
                SetValue(PalettedBrush2Property, value);
            }
        }

        /// <summary>
        /// Written by ResetPalette only when at least one face is uncoloured. The second uncoloured
        /// colour follows below with the same rule.
        /// </summary>
        public static readonly DependencyProperty UncoloredColor1Property =
                   DependencyProperty.Register("UncoloredColor1", typeof(System.Windows.Media.Color), typeof(TileControl));
        public System.Windows.Media.Color UncoloredColor1
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(UncoloredColor1Property);
            }
            set
            {
                SetValue(UncoloredColor1Property, value);
            }
        }

        public static readonly DependencyProperty UncoloredColor2Property =
           DependencyProperty.Register("UncoloredColor2", typeof(System.Windows.Media.Color), typeof(TileControl));
        public System.Windows.Media.Color UncoloredColor2
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(UncoloredColor2Property);
            }
            set
            {
                SetValue(UncoloredColor2Property, value);
            }
        }

        /// <summary>
        /// Built from UncoloredColor1 together with it, so brush and colour always change in the
        /// same call.
        /// </summary>
        public static readonly DependencyProperty UncoloredBrush1Property =
                            DependencyProperty.Register("UncoloredBrush1", typeof(Brush), typeof(TileControl));
        public Brush UncoloredBrush1
        {
            get
            {
                return (Brush)GetValue(UncoloredBrush1Property);
            }
            set
            {
                SetValue(UncoloredBrush1Property, value);
            }
        }
        public static readonly DependencyProperty UncoloredBrush2Property =
                            DependencyProperty.Register("UncoloredBrush2", typeof(Brush), typeof(TileControl));
        public Brush UncoloredBrush2
        {
            get
            {
                return (Brush)GetValue(UncoloredBrush2Property);
            }
            set
            {
                SetValue(UncoloredBrush2Property, value);
            }
        }

        /// <summary>
        /// Copied to the front face at template time, and OnFrontFill1Changed forwards every later
        /// change. Before the template exists, changes are only stored here.
        /// </summary>
        public static readonly DependencyProperty FrontFill1Property =
                   DependencyProperty.Register("FrontFill1", typeof(Brush), typeof(TileControl),
                                                new PropertyMetadata(null, OnFrontFill1Changed));
        public Brush FrontFill1
        {
            get
            {
                return (Brush)GetValue(FrontFill1Property);
            }
            set
            {
                SetValue(FrontFill1Property, value);
            }
        }

        /// <summary>
        /// Forwards e.NewValue unchanged, so a null brush clears the face's fill.
        /// </summary>
        private static void OnFrontFill1Changed(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile.frontFace != null)
            {
                tile.frontFace.Fill1 = (Brush)e.NewValue;
            }
        }

        /// <summary>
        /// Feeds the back face's Fill1 at template time and through OnBackFill1Changed afterwards.
        /// </summary>
        public static readonly DependencyProperty BackFill1Property =
                            DependencyProperty.Register("BackFill1", typeof(Brush), typeof(TileControl),
                                                        new PropertyMetadata(null, OnBackFill1Changed));
        public Brush BackFill1
        {
            get
            {
                return (Brush)GetValue(BackFill1Property);
            }
            set
            {
                SetValue(BackFill1Property, value);
            }
        }

        private static void OnBackFill1Changed(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile.backFace != null)
            {
                tile.backFace.Fill1 = (Brush)e.NewValue;
            }
        }


        /// <summary>
        /// Same forwarding as FrontFill1, aimed at the front face's Fill2.
        /// </summary>
        public static readonly DependencyProperty FrontFill2Property =
                            DependencyProperty.Register("FrontFill2", typeof(Brush), typeof(TileControl),
                                                        new PropertyMetadata(null, OnFrontFill2Changed));
        public Brush FrontFill2
        {
            get
            {
                return (Brush)GetValue(FrontFill2Property);
            }
            set
            {
                SetValue(FrontFill2Property, value);
            }
        }

        private static void OnFrontFill2Changed(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile.frontFace != null)
            {
                tile.frontFace.Fill2 = (Brush)e.NewValue;
            }
        }
        /// <summary>
        /// Same forwarding as BackFill1, aimed at the back face's Fill2.
        /// </summary>
        public static readonly DependencyProperty BackFill2Property =
                            DependencyProperty.Register("BackFill2", typeof(Brush), typeof(TileControl),
                                                        new PropertyMetadata(null, OnBackFill2Changed));
        public Brush BackFill2
        {
            get
            {
                return (Brush)GetValue(BackFill2Property);
            }
            set
            {
                SetValue(BackFill2Property, value);
            }
        }

        private static void OnBackFill2Changed(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile.backFace != null)
            {
                tile.backFace.Fill2 = (Brush)e.NewValue;
            }
        }

        /// <summary>
        /// Registered without a callback, so a change reaches the front face only through
        /// ResetFront or a new template.
        /// </summary>
        public static readonly DependencyProperty PrimaryTextContentProperty =
                   DependencyProperty.Register("PrimaryTextContent", typeof(string), typeof(TileControl),
                                                null);
        public string PrimaryTextContent
        {
            get
            {
                return (string)GetValue(PrimaryTextContentProperty);
            }
            set
            {
                SetValue(PrimaryTextContentProperty, value);
            }
        }

        /// <summary>
        /// Only the front face ever receives this image, in OnApplyTemplate and ResetFront.
        /// </summary>
        public static readonly DependencyProperty TopImageContentProperty =
                   DependencyProperty.Register("TopImageContent", typeof(BitmapImage), typeof(TileControl));
        public BitmapImage TopImageContent
        {
            get
            {
                return (BitmapImage)GetValue(TopImageContentProperty);
            }
            set
            {
                SetValue(TopImageContentProperty, value);
            }
        }

        /// <summary>
        /// Set in the constructor only when the tile has a primary image. Later changes need
        /// ResetFront to reach the face.
        /// </summary>
        public static readonly DependencyProperty PrimaryImageContentProperty =
                   DependencyProperty.Register("PrimaryImageContent", typeof(BitmapImage), typeof(TileControl));
        public BitmapImage PrimaryImageContent
        {
            get
            {
                return (BitmapImage)GetValue(PrimaryImageContentProperty);
            }
            set
            {
                SetValue(PrimaryImageContentProperty, value);
            }
        }

        /// <summary>
        /// The default is the enum's zero value, and OnPrimaryGlyphChanged pushes each change into
        /// the front face.
        /// </summary>
        public static readonly DependencyProperty PrimaryGlyphProperty =
            DependencyProperty.Register("PrimaryGlyph", typeof(GlyphEnum), typeof(TileControl),
                                        new UIPropertyMetadata(new PropertyChangedCallback(OnPrimaryGlyphChanged)));
        public GlyphEnum PrimaryGlyph
        {
            get
            {
                return (GlyphEnum)GetValue(PrimaryGlyphProperty);
            }
            set
            {
                SetValue(PrimaryGlyphProperty, value);
            }
        }

        /// <summary>
        /// Reads PrimaryGlyph instead of e.NewValue. Both hold the same value when the callback
        /// runs, and the null checks make it a no-op before the template exists.
        /// </summary>
        private static void OnPrimaryGlyphChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile != null && tile.frontFace != null)
            {
                tile.frontFace.Glyph = tile.PrimaryGlyph;
            }
        }

        public static readonly DependencyProperty SecondaryGlyphProperty =
                    DependencyProperty.Register("SecondaryGlyph", typeof(GlyphEnum), typeof(TileControl),
                                                new UIPropertyMetadata(new PropertyChangedCallback(OnSecondaryGlyphChanged)));
        public GlyphEnum SecondaryGlyph
        {
            get
            {
                return (GlyphEnum)GetValue(SecondaryGlyphProperty);
            }
            set
            {
                SetValue(SecondaryGlyphProperty, value);
            }
        }

        /// <summary>
        /// Mirrors OnPrimaryGlyphChanged for the back face and the secondary glyph.
        /// </summary>
        private static void OnSecondaryGlyphChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile != null && tile.backFace != null)
            {
                tile.backFace.Glyph = tile.SecondaryGlyph;
            }
        }
        /// <summary>
        /// Unlike the main text, bottom and top texts have callbacks, so setting them updates a
        /// face that already exists without a reset.
        /// </summary>
        public static readonly DependencyProperty PrimaryBottomTextProperty =
                    DependencyProperty.Register("PrimaryBottomText", typeof(string), typeof(TileControl),
                                                new UIPropertyMetadata(new PropertyChangedCallback(OnPrimaryBottomTextChanged)));
        public string PrimaryBottomText
        {
            get
            {
                return (string)GetValue(PrimaryBottomTextProperty);
            }
            set
            {
                SetValue(PrimaryBottomTextProperty, value);
            }
        }

        /// <summary>
        /// Forwards the current bottom text, which may be null, to the front face.
        /// </summary>
        private static void OnPrimaryBottomTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile != null && tile.frontFace != null)
            {
                tile.frontFace.BottomText = tile.PrimaryBottomText;
            }
        }

        public static readonly DependencyProperty SecondaryBottomTextProperty =
                    DependencyProperty.Register("SecondaryBottomText", typeof(string), typeof(TileControl),
                                                new UIPropertyMetadata(new PropertyChangedCallback(OnSecondaryBottomTextChanged)));
        public string SecondaryBottomText
        {
            get
            {
                return (string)GetValue(SecondaryBottomTextProperty);
            }
            set
            {
                SetValue(SecondaryBottomTextProperty, value);
            }
        }

        /// <summary>
        /// Sends the secondary bottom text to the back face only.
        /// </summary>
        private static void OnSecondaryBottomTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile != null && tile.backFace != null)
            {
                tile.backFace.BottomText = tile.SecondaryBottomText;
            }
        }

        public static readonly DependencyProperty PrimaryTopTextProperty =
                    DependencyProperty.Register("PrimaryTopText", typeof(string), typeof(TileControl),
                                                new UIPropertyMetadata(new PropertyChangedCallback(OnPrimaryTopTextChanged)));
        public string PrimaryTopText
        {
            get
            {
                return (string)GetValue(PrimaryTopTextProperty);
            }
            set
            {
                SetValue(PrimaryTopTextProperty, value);
            }
        }

        /// <summary>
        /// Sends the primary top text to the front face; ResetFront also re-pushes it.
        /// </summary>
        private static void OnPrimaryTopTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile != null && tile.frontFace != null)
            {
                tile.frontFace.TopText = tile.PrimaryTopText;
            }
        }

        public static readonly DependencyProperty SecondaryTopTextProperty =
                    DependencyProperty.Register("SecondaryTopText", typeof(string), typeof(TileControl),
                                                new UIPropertyMetadata(new PropertyChangedCallback(OnSecondaryTopTextChanged)));
        public string SecondaryTopText
        {
            get
            {
                return (string)GetValue(SecondaryTopTextProperty);
            }
            set
            {
                SetValue(SecondaryTopTextProperty, value);
            }
        }

        /// <summary>
        /// Sends the secondary top text to the back face. ResetBack does not touch it, so this
        /// callback is the only path after template time.
        /// </summary>
        private static void OnSecondaryTopTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            TileControl tile = o as TileControl;

            if (tile != null && tile.backFace != null)
            {
                tile.backFace.TopText = tile.SecondaryTopText;
            }
        }

        /// <summary>
        /// Has no callback: the back face picks up changes only through ResetBack or a new
        /// template.
        /// </summary>
        public static readonly DependencyProperty SecondaryTextContentProperty =
                    DependencyProperty.Register("SecondaryTextContent", typeof(string), typeof(TileControl),
                                                null);
        public string SecondaryTextContent
        {
            get
            {
                return (string)GetValue(SecondaryTextContentProperty);
            }
            set
            {
                SetValue(SecondaryTextContentProperty, value);
            }
        }

        /// <summary>
        /// Set in the constructor only when a secondary image exists. ResetBack pushes later
        /// changes.
        /// </summary>
        public static readonly DependencyProperty SecondaryImageContentProperty =
                    DependencyProperty.Register("SecondaryImageContent", typeof(BitmapImage), typeof(TileControl));
        public BitmapImage SecondaryImageContent
        {
            get
            {
                return (BitmapImage)GetValue(SecondaryImageContentProperty);
            }
            set
            {
                SetValue(SecondaryImageContentProperty, value);
            }
        }
        /// <summary>
        /// A plain flag with no callback and no link to the faces. It is independent of the
        /// DragStarting and DragStopped events.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty =
                            DependencyProperty.Register("IsDragging", typeof(bool), typeof(TileControl));
        public bool IsDragging
        {
            get
            {
                return (bool)GetValue(IsDraggingProperty);
            }
            set
            {
                SetValue(IsDraggingProperty, value);
            }
        }
        #endregion
    }
}
