using System;
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// A control that a position panel places at its CurrentPosition, and that shows and hides
    /// itself through the appear and disappear routed events its template reacts to.
    /// </summary>
    public class PositionControl : Control
    {
        /// <summary>
        /// Changing the position re-arranges the parent panel, which places the control there.
        /// </summary>
        public static readonly DependencyProperty CurrentPositionProperty =
            DependencyProperty.Register("CurrentPosition", typeof(Point), typeof(PositionControl),
            new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public virtual Point CurrentPosition
        {
            get { return (Point)GetValue(CurrentPositionProperty); }
            set { SetValue(CurrentPositionProperty, value); }
        }

        /// <summary>
        /// Raises the event on the control's own thread; a call from another thread is queued to
        /// it.
        /// </summary>
        public void SafeRaiseEvent(RoutedEvent routedEvent)
        {
            if (Dispatcher.CheckAccess())
            {
                RaiseEvent(new RoutedEventArgs(routedEvent, this));
            }
            else
            {
                Dispatcher.BeginInvoke(new Action(() => RaiseEvent(new RoutedEventArgs(routedEvent, this))));
            }
        }

        #region Routed events

        public static readonly RoutedEvent AppearOnScreenEvent =
            EventManager.RegisterRoutedEvent("AppearOnScreen", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PositionControl));

        public static readonly RoutedEvent DisappearOffScreenEvent =
            EventManager.RegisterRoutedEvent("DisappearOffScreen", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PositionControl));

        public static readonly RoutedEvent InstantAppearOnScreenEvent =
            EventManager.RegisterRoutedEvent("InstantAppearOnScreen", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PositionControl));

        public static readonly RoutedEvent InstantDisappearOffScreenEvent =
            EventManager.RegisterRoutedEvent("InstantDisappearOffScreen", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PositionControl));

        #endregion
    }
}
