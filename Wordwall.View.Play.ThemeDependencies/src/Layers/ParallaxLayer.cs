/*
 * Places an element, set through Child, on a canvas and moves it for a parallax scroll using a
 * four-part render transform built once in the constructor. Callers set Z, ZScale, Scale and the
 * tile settings, then pass camera positions through OffsetX, OffsetY, ViewportX and ViewportY. The
 * scale, offset and viewport setters write straight into the shared transform objects. The offsets
 * read ZScale when they are set, so ZScale should be set before them. When tiling is on, offsets
 * wrap within one tile; otherwise they follow ZScale or depth, and a layer with depth zero stays
 * put.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play.Layers
{
    public class ParallaxLayer : Canvas
    {
        /// <summary>
        /// Setting Child adds it to this layer's children in place of the previous child; clearing
        /// it leaves the old child in place.
        /// </summary>
        public static readonly DependencyProperty ChildProperty = DependencyProperty.Register(
            "Child", typeof(UIElement), typeof(ParallaxLayer),
            new FrameworkPropertyMetadata(null, OnChildChanged));

        /// <summary>
        /// Parallax layer depth
        /// From 0 meaning full static layer to unlimited 
        /// </summary>
        private double depth;

        /// <summary>
        /// Base z for layer
        /// </summary>
        double z;

        /// <summary>
        /// Z = 0 object
        /// </summary>
        private double? z0;

        /// <summary>
        ///     Magnification transform
        /// </summary>
        private ScaleTransform contentZScaleTransform;

        /// <summary>
        ///     Complete content scaling transform
        /// </summary>
        private TransformGroup transformGroup;

        /// <summary>
        ///     Content scale transform
        /// </summary>
        private ScaleTransform contentScaleTransform;

        /// <summary>
        /// x offset transform
        /// </summary>
        private TranslateTransform contentOffsetTransform;

        /// <summary>
        ///     Viewport offset
        /// </summary>
        private TranslateTransform contentViewportTransform;

        public ParallaxLayer()
        {
            // TileIndex starts at -1 so that neither tiled mode applies until a caller sets an
            // index and a tile size.
            TileIndex = -1;
            CreateTransform();
        }

        public UIElement Child
        {
            get { return (UIElement)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        private static void OnChildChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a FrameworkElement is handled, because its Parent is read; setting null or a
            // plain UIElement leaves Children unchanged.
            var element = e.NewValue as FrameworkElement;
            if (element != null)
            {
                var oldElement = e.OldValue as UIElement;
                if (oldElement != null)
                    ((ParallaxLayer)d).Children.Remove(oldElement);
                // An element already in another ParallaxLayer is detached first, since a visual
                // may have only one parent and Add would otherwise throw; an element already in
                // this layer is moved to the end of Children.
                if (element.Parent is ParallaxLayer)
                    ((ParallaxLayer)element.Parent).Children.Remove(element);
                ((ParallaxLayer)d).Children.Add(element);
            }
        }

        public bool IgnoreForScreenShot { get; set; }

        public double Depth
        {
            get { return this.depth; }
            set { this.depth = value; }
        }

        public double Z
        {
            get { return z; }
            set
            {
                // The first Z ever assigned is kept as Z0; later assignments change only Z.
                if (!z0.HasValue)
                    z0 = value;
                z = value;
            }
        }

        public double Z0
        {
            // Reading Z0 before Z has been set throws, because z0 has no value.
            get { return z0.Value; }
        }

        public double ZScale
        {
            get { return contentZScaleTransform.ScaleX; }
            set
            {
                // ZScale is capped at 10 but has no lower bound.
                if (value > 10) value = 10;
                contentZScaleTransform.ScaleX = value;
                contentZScaleTransform.ScaleY = value;
            }
        }

        public double Scale
        {
            get { return contentScaleTransform.ScaleX; }
            set
            {
                contentScaleTransform.ScaleX = value;
                contentScaleTransform.ScaleY = value;

                // Recentres the Z scale on the layer's current Width and Height, so Scale needs to
                // be set after the layer is sized and set again if it is resized.
                contentZScaleTransform.CenterX = Width/2;
                contentZScaleTransform.CenterY = Height/2;
            }
        }

        public double OffsetX
        {
            set
            {
                if (IsHorizontallyTiled)
                {
                    double horTile = HorizontalTile*ZScale;
                    // Example: HorizontalTile 100, ZScale 2, TileIndex 1, value 130 gives horTile
                    // 200, 260 % 200 = 60, and X = 200 - 60 = 140; a negative value leaves a
                    // negative remainder, so X goes past 200.
                    contentOffsetTransform.X = horTile*TileIndex - value*ZScale%horTile;
                }
                else if (depth > 0)
                    contentOffsetTransform.X = -value*ZScale;
                else
                    contentOffsetTransform.X = 0;
            }
        }

        public double OffsetY
        {
            set
            {
                if (IsVerticallyTiled)
                {
                    double verTile = VerticalTile*ZScale;
                    // Unlike OffsetX, this remainder uses the raw value: VerticalTile 50, ZScale
                    // 2, TileIndex 0, value 130 gives Y = 0 - 130 % 100 = -30.
                    contentOffsetTransform.Y = verTile*TileIndex - value%verTile;
                }
                else if (depth > 0)
                    contentOffsetTransform.Y = -value/depth;
                else
                    contentOffsetTransform.Y = 0;
            }
        }

        public double ViewportX
        {
            set { contentViewportTransform.X = value; }
        }

        public double ViewportY
        {
            set { contentViewportTransform.Y = value; }
        }

        public int TileIndex { get; set; }
        public double HorizontalTile { get; set; }
        public double VerticalTile { get; set; }

        public bool IsHorizontallyTiled
        {
            // Tiling needs both an index other than -1 and a nonzero tile size, which also becomes
            // the modulo divisor in OffsetX.
            get { return TileIndex != -1 && HorizontalTile != 0; }
        }

        public bool IsVerticallyTiled
        {
            get { return TileIndex != -1 && VerticalTile != 0; }
        }

        private void CreateTransform()
        {
            contentScaleTransform = new ScaleTransform();
            contentZScaleTransform = new ScaleTransform();
            contentOffsetTransform = new TranslateTransform();
            contentViewportTransform = new TranslateTransform();

            transformGroup = new TransformGroup();
            // The children apply in order: Z scale about its centre, then the offset, then the
            // content scale, then the viewport shift. Offsets are therefore scaled again by Scale,
            // and the viewport shift is not.
            transformGroup.Children.Add(contentZScaleTransform);
            transformGroup.Children.Add(contentOffsetTransform);
            transformGroup.Children.Add(contentScaleTransform);
            transformGroup.Children.Add(contentViewportTransform);
            // Replaces any existing RenderTransform; the setters above change these same instances
            // and never create new ones.
            RenderTransform = transformGroup;
        }
    }
}
