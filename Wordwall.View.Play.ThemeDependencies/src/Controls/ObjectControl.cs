using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.View.Play.Themes;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// The base of every control that draws one object of a game. It links itself to its object
    /// data (ObjectData.Control), holds the target the physics engines move it to, the chips
    /// standing on it, and the highlight and obscure routed events its template reacts to.
    /// </summary>
    public class ObjectControl : PositionControl
    {
        public ObjectControl(ObjectData data)
        {
            ObjectData = data;
            data.Control = this;
            ChipAlign = ChipAlignEnum.TopLeft;
        }

        public ObjectData ObjectData { get; private set; }

        /// <summary>
        /// Set by ObjectBuilder when it applies the theme's style.
        /// </summary>
        public Theme AppliedTheme { get; set; }

        #region Position

        /// <summary>
        /// Where the physics engine moves CurrentPosition to.
        /// </summary>
        public Point TargetPosition { get; set; }

        public Point TargetCenter
        {
            get { return new Point(TargetPosition.X + ActualWidth / 2, TargetPosition.Y + ActualHeight / 2); }
        }

        public double TargetCenterY
        {
            get { return TargetCenter.Y; }
        }

        public virtual bool IsOnTarget
        {
            get { return CurrentPosition == TargetPosition; }
        }

        /// <summary>
        /// Makes the engine place the control on its target at once, not by moving it.
        /// </summary>
        public bool JumpToTarget { get; set; }

        public bool IsPositionInitialized { get; set; }

        public Point Velocity { get; set; }

        /// <summary>
        /// Called by the engine after a jump to the target; controls that derive their own
        /// positions (spokes) work them out here.
        /// </summary>
        public virtual void Initialize()
        {
            IsPositionInitialized = true;
        }

        /// <summary>
        /// The area to zoom to for this object: its target rectangle.
        /// </summary>
        public Rect GetZoomArea()
        {
            return new Rect(TargetPosition, new Size(ActualWidth, ActualHeight));
        }

        /// <summary>
        /// Measures the control within the given size and fixes Width and Height: a flag that is
        /// true (or an infinite size) takes the size the content wants, a false flag takes the
        /// given size.
        /// </summary>
        public void ForceMeasure(double width, bool isWidthToContent, double height, bool isHeightToContent = true)
        {
            Width = double.NaN;
            Height = double.NaN;
            ApplyTemplate();
            Measure(new Size(width, height));

            Width = isWidthToContent || double.IsInfinity(width) ? DesiredSize.Width : width;
            Height = isHeightToContent || double.IsInfinity(height) ? DesiredSize.Height : height;
        }

        #endregion

        #region Stacking

        /// <summary>
        /// Objects of a higher intrinsic order always stand above those of a lower one.
        /// </summary>
        public virtual int IntrinsicZOrder
        {
            get { return 0; }
        }

        /// <summary>
        /// Order among objects of the same intrinsic order.
        /// </summary>
        public int ZOrder { get; set; }

        #endregion

        #region State

        public bool IsHighlighted { get; set; }

        public bool IsObscured { get; set; }

        public bool IsWebgame { get; set; }

        public bool IsTemplateApplied { get; set; }

        /// <summary>
        /// Called once the template has been applied.
        /// </summary>
        public EventHandler TemplateApplied;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsTemplateApplied = true;
            if (TemplateApplied != null)
            {
                TemplateApplied(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Chips

        public List<ChipControl> Chips { get; set; }

        public ChipAlignEnum ChipAlign { get; set; }

        /// <summary>
        /// Where chips standing on this object are laid out: the object's target rectangle.
        /// </summary>
        public Rect ChipArea
        {
            get { return new Rect(TargetPosition, new Size(ActualWidth, ActualHeight)); }
        }

        #endregion

        #region Routed events

        public static readonly RoutedEvent HighlightOnEvent =
            EventManager.RegisterRoutedEvent("HighlightOn", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ObjectControl));

        public event RoutedEventHandler HighlightOn
        {
            add { AddHandler(HighlightOnEvent, value); }
            remove { RemoveHandler(HighlightOnEvent, value); }
        }

        public static readonly RoutedEvent HighlightOffEvent =
            EventManager.RegisterRoutedEvent("HighlightOff", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ObjectControl));

        public event RoutedEventHandler HighlightOff
        {
            add { AddHandler(HighlightOffEvent, value); }
            remove { RemoveHandler(HighlightOffEvent, value); }
        }

        public static readonly RoutedEvent ObscureOnEvent =
            EventManager.RegisterRoutedEvent("ObscureOn", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ObjectControl));

        public event RoutedEventHandler ObscureOn
        {
            add { AddHandler(ObscureOnEvent, value); }
            remove { RemoveHandler(ObscureOnEvent, value); }
        }

        public static readonly RoutedEvent ObscureOffEvent =
            EventManager.RegisterRoutedEvent("ObscureOff", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ObjectControl));

        public event RoutedEventHandler ObscureOff
        {
            add { AddHandler(ObscureOffEvent, value); }
            remove { RemoveHandler(ObscureOffEvent, value); }
        }

        #endregion
    }
}
