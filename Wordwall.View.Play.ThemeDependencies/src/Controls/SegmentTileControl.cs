using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Play.Controls.Helpers;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// One wedge of a wheel. Its template fills SegmentGeometry (apex at the bottom centre, radius
    /// Height) and turns it about the apex by Angle plus half the sweep, so the wedge spans Angle to
    /// Angle + SweepAngle degrees.
    /// </summary>
    public class SegmentTileControl : TileControl
    {
        public SegmentTileControl(SegmentTileData data)
            : base(data)
        {
            Angle = data.Angle;
            SweepAngle = data.SweepAngle;
        }

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(SegmentTileControl), new PropertyMetadata(0.0, OnAngleChanged));

        /// <summary>
        /// Where the wedge starts, in degrees.
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public static readonly DependencyProperty SweepAngleProperty =
            DependencyProperty.Register("SweepAngle", typeof(double), typeof(SegmentTileControl), new PropertyMetadata(0.0, OnSweepAngleChanged));

        public double SweepAngle
        {
            get { return (double)GetValue(SweepAngleProperty); }
            set { SetValue(SweepAngleProperty, value); }
        }

        public static readonly DependencyProperty MiddleAngleProperty =
            DependencyProperty.Register("MiddleAngle", typeof(double), typeof(SegmentTileControl));

        /// <summary>
        /// The angle of the wedge's middle, Angle plus half the sweep, for the template's rotation.
        /// </summary>
        public double MiddleAngle
        {
            get { return (double)GetValue(MiddleAngleProperty); }
            private set { SetValue(MiddleAngleProperty, value); }
        }

        public static readonly DependencyProperty WheelVelocityProperty =
            DependencyProperty.Register("WheelVelocity", typeof(double), typeof(SegmentTileControl));

        /// <summary>
        /// How fast the wheel turns, for templates that blur a spinning wheel.
        /// </summary>
        public double WheelVelocity
        {
            get { return (double)GetValue(WheelVelocityProperty); }
            set { SetValue(WheelVelocityProperty, value); }
        }

        public static readonly DependencyProperty SegmentGeometryProperty =
            DependencyProperty.Register("SegmentGeometry", typeof(Geometry), typeof(SegmentTileControl));

        public Geometry SegmentGeometry
        {
            get { return (Geometry)GetValue(SegmentGeometryProperty); }
            private set { SetValue(SegmentGeometryProperty, value); }
        }

        private static void OnAngleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SegmentTileControl segment = (SegmentTileControl)o;
            segment.MiddleAngle = segment.Angle + segment.SweepAngle / 2;
        }

        private static void OnSweepAngleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SegmentTileControl segment = (SegmentTileControl)o;
            segment.MiddleAngle = segment.Angle + segment.SweepAngle / 2;
            segment.UpdateSegmentGeometry();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (sizeInfo.HeightChanged)
            {
                UpdateSegmentGeometry();
            }
        }

        /// <summary>
        /// Builds the wedge for the current sweep and height; the width follows the wedge.
        /// </summary>
        private void UpdateSegmentGeometry()
        {
            double radius = double.IsNaN(Height) ? ActualHeight : Height;
            if (radius <= 0)
            {
                return;
            }
            SegmentPathCalculator calculator = new SegmentPathCalculator(radius);
            SegmentGeometry = calculator.GetSegmentPath(SweepAngle);
            Width = calculator.Width;
        }
    }
}
