using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Play.Themes;

namespace MILATOR.Wordwall.View.Play.Layers
{
    /// <summary>
    /// The root of each theme's viewer XAML. It holds the theme's parallax layers and the object
    /// layer, moves and scales them together as the viewport changes, plays the theme's intro,
    /// random and game-over storyboards and tells the game when each has completed.
    /// </summary>
    /// <remarks>
    /// A viewer XAML may give storyboards in its Resources under the keys "Intro", "RapidIntro",
    /// "Random1" to "Random4" and "GameOver"; a missing one completes at once.
    /// </remarks>
    public class LayerManager : Canvas, IDisposable
    {
        private static Size screenSize = new Size(1024, 768);

        private readonly List<Storyboard> runningStoryboards = new List<Storyboard>();
        private readonly TranslateTransform cameraTransform = new TranslateTransform();
        private double x;
        private double y;
        private double scale = 1d;
        private bool isRapidIntroForced;
        private bool isDisposed;

        public LayerManager()
        {
            RenderTransform = cameraTransform;
            ClipToBounds = true;
            Width = ScreenSize.Width;
            Height = ScreenSize.Height;
            Loaded += (sender, e) => PostLoadedInitialize();
        }

        #region Static properties

        /// <summary>
        /// Gets or sets the size of the screen the game is played on.
        /// </summary>
        public static Size ScreenSize
        {
            get { return screenSize; }
            set { screenSize = value; }
        }

        /// <summary>
        /// Gets the width of the screen divided by its height.
        /// </summary>
        public static double ScreenAspectRatio
        {
            get { return screenSize.Height > 0 ? screenSize.Width / screenSize.Height : 4d / 3d; }
        }

        /// <summary>
        /// Sets whether layers marked IgnoreForScreenShot are hidden in the next built layer managers.
        /// </summary>
        public static bool IgnoreForScreenShot { private get; set; }

        #endregion

        #region Properties

        public Theme AppliedTheme { get; set; }

        public Theme DefaultTheme { get; set; }

        /// <summary>
        /// Gets or sets the game told when the theme's storyboards complete.
        /// </summary>
        public IWordwallGame Game { get; set; }

        /// <summary>
        /// Gets the layer holding the game's objects.
        /// </summary>
        public ParallaxLayer ObjectLayer { get; private set; }

        /// <summary>
        /// Gets the size of the object layer's canvas: the screen.
        /// </summary>
        public Size DefaultCanvasSize
        {
            get { return ScreenSize; }
        }

        /// <summary>
        /// Set by a viewer XAML whose board runs on beyond the screen to the right.
        /// </summary>
        public bool IsHorizontallyUnbounded { get; set; }

        /// <summary>
        /// Set by a viewer XAML whose board runs on beyond the screen downwards.
        /// </summary>
        public bool IsVerticallyUnbounded { get; set; }

        /// <summary>
        /// Gets the scale at which the whole board is seen.
        /// </summary>
        public double MinScale
        {
            get { return 1d; }
        }

        public double ViewportHeight
        {
            get { return ScreenSize.Height; }
        }

        /// <summary>
        /// Gets the width of the object layer seen at the current scale.
        /// </summary>
        public double ContentViewportWidth
        {
            get { return ScreenSize.Width / scale; }
        }

        /// <summary>
        /// Gets the height of the object layer seen at the current scale.
        /// </summary>
        public double ContentViewportHeight
        {
            get { return ScreenSize.Height / scale; }
        }

        /// <summary>
        /// Gets or sets the viewport's horizontal offset from the board's centre.
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; UpdateLayers(); }
        }

        /// <summary>
        /// Gets or sets the viewport's vertical offset from the board's centre.
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; UpdateLayers(); }
        }

        /// <summary>
        /// Gets or sets the zoom; MinScale shows the whole board.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set { scale = value > 0 ? value : MinScale; UpdateLayers(); }
        }

        #endregion

        #region Building

        /// <summary>
        /// Adds the object layer above the theme's layers and puts this into the scroll viewer.
        /// </summary>
        public void Initialize(ParallaxLayer objectLayer, ScrollViewer scrollViewer)
        {
            ObjectLayer = objectLayer;
            if (!Children.Contains(objectLayer))
                Children.Add(objectLayer);

            foreach (UIElement child in Children)
            {
                var layer = child as ParallaxLayer;
                if (layer != null && layer.IgnoreForScreenShot)
                    layer.Visibility = IgnoreForScreenShot ? Visibility.Hidden : Visibility.Visible;
            }

            if (scrollViewer != null)
                AttachScrollViewer(scrollViewer);

            UpdateLayers();
        }

        /// <summary>
        /// Shows this in the given scroll viewer, taking it out of any other one.
        /// </summary>
        public void AttachScrollViewer(ScrollViewer scrollViewer)
        {
            var oldScrollViewer = Parent as ScrollViewer;
            if (oldScrollViewer != null && oldScrollViewer != scrollViewer)
                oldScrollViewer.Content = null;

            var oldOwner = scrollViewer.Content as LayerManager;
            if (oldOwner != null && oldOwner != this)
                scrollViewer.Content = null;

            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            scrollViewer.Content = this;
        }

        /// <summary>
        /// Sizes this and its layers to the screen; run when loaded, or by hand off screen.
        /// </summary>
        public void PostLoadedInitialize()
        {
            Width = ScreenSize.Width;
            Height = ScreenSize.Height;

            foreach (UIElement child in Children)
            {
                var layer = child as ParallaxLayer;
                if (layer != null && layer != ObjectLayer && double.IsNaN(layer.Width))
                {
                    layer.Width = ScreenSize.Width;
                    layer.Height = ScreenSize.Height;
                }
            }

            if (ObjectLayer != null)
            {
                ObjectLayer.Width = DefaultCanvasSize.Width;
                ObjectLayer.Height = DefaultCanvasSize.Height;
            }

            UpdateLayers();
        }

        /// <summary>
        /// Lays out this and the object layer at the screen size without a window.
        /// </summary>
        public void ForceLayoutMeasurement()
        {
            Measure(ScreenSize);
            Arrange(new Rect(ScreenSize));
            UpdateLayout();

            var objectLayer = ObjectLayer as ObjectLayer;
            if (objectLayer != null)
                objectLayer.ForceLayoutMeasurement(ScreenSize.Width, ScreenSize.Height);
        }

        /// <summary>
        /// Ends any intro now, and makes the next intro complete at once (for screenshots).
        /// </summary>
        public void ForceRapidIntro()
        {
            isRapidIntroForced = true;
            foreach (Storyboard storyboard in runningStoryboards.ToArray())
                storyboard.SkipToFill(this);
        }

        private void UpdateLayers()
        {
            foreach (UIElement child in Children)
            {
                var layer = child as ParallaxLayer;
                if (layer == null)
                    continue;

                if (layer.Depth > 0)
                {
                    if (double.IsNaN(layer.Width))
                        layer.Width = ScreenSize.Width;
                    if (double.IsNaN(layer.Height))
                        layer.Height = ScreenSize.Height;

                    // The point X,Y from the board's centre is kept at the screen's centre.
                    layer.Scale = scale;
                    layer.OffsetX = x;
                    layer.OffsetY = y;
                    layer.ViewportX = ScreenSize.Width / 2d * (1d - scale);
                    layer.ViewportY = ScreenSize.Height / 2d * (1d - scale);
                }
            }
        }

        #endregion

        #region Theme commands

        public void OnThemeCommandIntroBegin()
        {
            if (isRapidIntroForced)
            {
                OnThemeCommandRapidIntroBegin();
                return;
            }

            Begin("Intro", () => { if (Game != null) Game.OnThemeEventIntroComplete(); });
        }

        public void OnThemeCommandRapidIntroBegin()
        {
            Begin("RapidIntro", () => { if (Game != null) Game.OnThemeEventRapidIntroComplete(); });
        }

        public void OnThemeCommandRandom(int index)
        {
            Begin("Random" + index, () => { if (Game != null) Game.OnThemeEventRandomComplete(index); });
        }

        public void OnThemeCommandGameOver(GameStatusEnum reason)
        {
            Begin("GameOver", () => { if (Game != null) Game.OnThemeEventGameOverComplete(); });
        }

        /// <summary>
        /// Stops every running theme storyboard without its completion.
        /// </summary>
        public void OnThemeCommandEndAll()
        {
            Storyboard[] storyboards = runningStoryboards.ToArray();
            runningStoryboards.Clear();
            foreach (Storyboard storyboard in storyboards)
                storyboard.Stop(this);
        }

        /// <summary>
        /// Shakes or bounces the whole view.
        /// </summary>
        public void OnPanelEventCamera(CameraEnum cameraEffect)
        {
            DoubleAnimation animation;
            DependencyProperty property = TranslateTransform.XProperty;
            switch (cameraEffect)
            {
                case CameraEnum.SmallShake:
                    animation = new DoubleAnimation(0, 6, TimeSpan.FromMilliseconds(40)) { AutoReverse = true, RepeatBehavior = new RepeatBehavior(3) };
                    break;
                case CameraEnum.Bounce:
                    animation = new DoubleAnimation(0, -30, TimeSpan.FromMilliseconds(150)) { AutoReverse = true, EasingFunction = new QuadraticEase() };
                    property = TranslateTransform.YProperty;
                    break;
                default:
                    animation = new DoubleAnimation(0, 20, TimeSpan.FromMilliseconds(50)) { AutoReverse = true, RepeatBehavior = new RepeatBehavior(5) };
                    break;
            }

            animation.FillBehavior = FillBehavior.Stop;
            cameraTransform.BeginAnimation(property, animation);
        }

        /// <summary>
        /// Plays the storyboard under the key, then calls onCompleted; at once when there is none.
        /// </summary>
        private void Begin(string key, Action onCompleted)
        {
            var resource = Resources.Contains(key) ? Resources[key] as Storyboard : null;
            if (resource == null || isDisposed || (isRapidIntroForced && key == "RapidIntro"))
            {
                Dispatcher.BeginInvoke(onCompleted);
                return;
            }

            Storyboard storyboard = resource.Clone();
            storyboard.Completed += (sender, e) =>
            {
                if (!runningStoryboards.Remove(storyboard))
                    return;
                onCompleted();
            };
            runningStoryboards.Add(storyboard);
            storyboard.Begin(this, true);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            isDisposed = true;
            OnThemeCommandEndAll();
            Game = null;

            var objectLayer = ObjectLayer as IDisposable;
            if (objectLayer != null)
                objectLayer.Dispose();

            var scrollViewer = Parent as ScrollViewer;
            if (scrollViewer != null)
                scrollViewer.Content = null;
        }

        #endregion
    }
}
