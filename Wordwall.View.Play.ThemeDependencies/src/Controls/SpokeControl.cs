#region Using Directives

using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using System;
using MILATOR.Wordwall.View.Play.Controls.Helpers;

#endregion

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// An ObjectControl that displays a lines between two others.
    /// </summary>
    public class SpokeControl : ObjectControl
    {
        #region Constructors

        public SpokeControl(SpokeData data)
            : base(data)
        {
            // Both items must already have an ObjectControl attached before the spoke is built.
            StartObject = (ObjectControl)data.StartObject.Control;
            EndObject = (ObjectControl)data.EndObject.Control;
            // Fill is set through the change callback, which WPF does not raise when null is
            // assigned over the null default, so Fill is set here in that case.
            PaletteIndex = data.PaletteIndex;
            if (PaletteIndex == null)
                Fill = new SolidColorBrush(ColourHelper.GetTileColour(this, PaletteIndex, false, true));
            Line = data.Line;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Makes the next CalculateCurrentPositions call rebuild the size and ends from the items'
        /// target positions.
        /// </summary>
        public void InvalidatePosition()
        {
            IsPositionInitialized = false;
        }

        #endregion

        #region Public Properties

        public override bool IsOnTarget
        {
            // True only when both items are on target and this spoke's own positions have been
            // set.
            get { return EndObject.IsOnTarget && StartObject.IsOnTarget && IsPositionInitialized; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method which work out where the pads should be currently.
        /// </summary>
        /// <param name="width">The width of the control.</param>
        /// <param name="height">The height of the control.</param>
        /// <param name="start">The first line end position.</param>
        /// <param name="end">The second line end position.</param>
        /// <param name="offset">The offset required to centre the lines.</param>
        public void CalculateCurrentPositions(out double width, out double height, out Point start, out Point end, out Point offset)
        {
            // Initialize may return without doing anything, and the spoke then stays hidden for
            // this call.
            if (!IsPositionInitialized)
                Initialize();

            CalculatePositions(StartObject.CurrentPosition, EndObject.CurrentPosition, out width, out height, out start, out end, out offset);
        }
        /// <summary>
        /// Initialize the target and current positions of the control.
        /// </summary>
        public override void Initialize()
        {
            // Check positions are not already initialized.
            if (IsPositionInitialized)
                return;

            // Check this object is on target before initializing positions.
            if (!StartObject.IsOnTarget || !EndObject.IsOnTarget)
                return;

            // ActualWidth stays 0 until WPF has laid out the item, so no size or centre can be
            // worked out before then. Only the widths are tested here.
            isWidthAndHeightActual = StartObject.ActualWidth != 0 && EndObject.ActualWidth != 0;

            if (!isWidthAndHeightActual)
                return;

            double width;
            double height;
            Point start;
            Point end;
            Point position;

            CalculateTargetPositions(out width, out height, out start, out end, out position);

            Start = start;
            End = end;
            Width = width;
            Height = height;
            // Current and target start out equal, so the spoke begins at rest at its target.
            CurrentPosition = TargetPosition = position;

            // This is set last so that every early return leaves it false, and a later call to
            // CalculateCurrentPositions tries again.
            IsPositionInitialized = true;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Dependency property for the position of the first line end. Needed for animations.
        /// </summary>
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register("Start", typeof(Point), typeof(SpokeControl));
        public Point Start
        {
            get { return (Point)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        /// <summary>
        /// Dependency property for the position of the second line end. Needed for animations.
        /// </summary>
        public static readonly DependencyProperty EndProperty = DependencyProperty.Register("End", typeof(Point), typeof(SpokeControl));
        public Point End
        {
            get { return (Point)GetValue(EndProperty); }
            set { SetValue(EndProperty, value); }
        }

        public ObjectControl StartObject { get; set; }

        public ObjectControl EndObject { get; set; }

        /// <summary>
        /// Dependency property for the line drawing type.
        /// </summary>
        public static readonly DependencyProperty LineProperty = DependencyProperty.Register("Line", typeof(SpokeLineEnum), typeof(SpokeControl));
        public SpokeLineEnum Line
        {
            get { return (SpokeLineEnum)GetValue(LineProperty); }
            set { SetValue(LineProperty, value); }
        }

        /// <summary>
        /// Dependency property for the interior colour of the control.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(SpokeControl));
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
        /// <summary>
        /// Dependency property for the index which defines where in the styled tiles palette
        /// this control colour is derrived.
        /// </summary>
        public static readonly DependencyProperty PaletteIndexProperty = DependencyProperty.Register("PaletteIndex", typeof(int?), typeof(SpokeControl), new PropertyMetadata(null, OnPaletteIndexChanged, null));

        public int? PaletteIndex
        {
            get { return (int?)GetValue(PaletteIndexProperty); }
            set { SetValue(PaletteIndexProperty, value); }
        }

        #endregion
        #region Static Methods

        private static void OnPaletteIndexChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SpokeControl control = (SpokeControl)o;
            // Fill is rebuilt from the theme's tile palette each time the index changes.
            control.Fill = new SolidColorBrush(ColourHelper.GetTileColour(control, control.PaletteIndex, false, true));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Central method to obtain the position parameters of the control.
        /// </summary>
        /// <param name="startPosition">The current start location.</param>
        /// <param name="endPosition">The current end location.</param>
        /// <param name="width">The new control width.</param>
        /// <param name="height">The new control height.</param>
        /// <param name="start">The position of the start.</param>
        /// <param name="end">The position of the end.</param>
        /// <param name="offset">The position of the control origin.</param>
        private void CalculatePositions(Point startPosition, Point endPosition, out double width, out double height, out Point start, out Point end, out Point offset)
        {
            // Until both items have been measured, every output is zero and the spoke is hidden
            // rather than drawn at a wrong place.
            if (!isWidthAndHeightActual)
            {
                start = new Point(0, 0);
                end = new Point(0, 0);
                offset = new Point(0, 0);
                width = 0;
                height = 0;

                Visibility = Visibility.Hidden;
                return;
            }

            Visibility = Visibility.Visible;

            // Calculate start and end controls location target positions.
            start = startPosition;
            // Moves each end from the item's top-left corner to its centre, using the measured
            // size of that item.
            start = start + new Vector(StartObject.ActualWidth / 2, StartObject.ActualHeight / 2);
            end = endPosition;
            end = end + new Vector(EndObject.ActualWidth / 2, EndObject.ActualHeight / 2);

            // Get width and height for the control.
            width = Math.Abs(start.X - end.X) + marginWidth;
            // The 10 units added here are the 5-unit marginVector on each side. For centres
            // (100,50) and (40,80) this gives width 70 and height 40; the start ends at (65,5),
            // the end at (5,35), and the offset at (35,45).
            height = Math.Abs(start.Y - end.Y) + marginWidth;

            // Get left and top location for the control.
            Vector offsetCalc = new Vector(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y));
            // Makes the ends relative to the top-left of the box that spans both centres, so the
            // smaller coordinate on each axis becomes 0.
            start = start - offsetCalc;
            end = end - offsetCalc;
            offset = (Point)offsetCalc;

            // Account for left padding and width of line for the control.
            offset = offset - marginVector;
            start = start + marginVector;
            end = end + marginVector;        
        }

        private void CalculateTargetPositions(out double width, out double height, out Point start, out Point end, out Point offset)
        {
            // Uses the items' target positions, whereas CalculateCurrentPositions uses their
            // current ones.
            CalculatePositions(StartObject.TargetPosition, EndObject.TargetPosition, out width, out height, out start, out end, out offset);
        }

        #endregion
        #region Private Constants

        /// <summary>
        /// Padding around the control.
        /// </summary>
        private const double marginWidth = 10.0;

        #endregion
        #region Private Fields

        /// <summary>
        /// Padding around the control.
        /// </summary>
        private static readonly Vector marginVector = new Vector(5, 5);

        /// <summary>
        /// Used to check the startup procedures have determined the 
        /// start and end locations.
        /// </summary>
        private bool isWidthAndHeightActual;

        #endregion
    }
}
