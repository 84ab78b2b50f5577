/*
 * Keeps a WPF Path that draws a freehand stroke in step with a StrokeLine holding the same points
 * normalised against the shared ActualWidth and ActualHeight. Screen points are divided by that
 * size before being stored, and normalised points are multiplied by it before being drawn. Rebuild
 * redraws the whole figure from the stored points with the current size and clears
 * IsRebuildRequired. Palette, Widths, ActualWidth and ActualHeight must be set before any
 * constructor runs, because every constructor indexes or divides by them.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class SketchPath
    {
        /// <summary>
        /// The single open figure inside Path.Data; Add and Rebuild put their line segments here.
        /// </summary>
        private PathFigure figure;

        /// <summary>
        /// Converts the normalised start to screen space, e.g. (0.5, 0.25) on 800x600 gives (400,
        /// 150), which the next constructor divides back to store.
        /// </summary>
        public SketchPath(int deviceId, int colourIndex, int widthIndex, double normalizedX, double normalizedY)
            : this(deviceId, colourIndex, widthIndex, new Point(normalizedX * ActualWidth, normalizedY * ActualHeight))
        {
        }

        /// <summary>
        /// Both indices must be valid positions in Palette and Widths, or the lookups below throw.
        /// </summary>
        public SketchPath(int deviceId, int colourIndex, int widthIndex, Point screenStartPoint)
        {
            StrokeLine = new StrokeLine();
            Path = new Path();
            StrokeLine.ColourIndex = colourIndex;
            StrokeLine.WidthIndex = widthIndex;
            Color = Palette[colourIndex];
            Width = Widths[widthIndex];
            Path.Stroke = new SolidColorBrush(Color);
            Path.StrokeEndLineCap = Path.StrokeStartLineCap = PenLineCap.Round;
            Path.StrokeMiterLimit = 1;
            figure = new PathFigure() { IsClosed = false, StartPoint = screenStartPoint, Segments = new PathSegmentCollection() };
            var figures = new PathGeometry();
            figures.Figures = new PathFigureCollection() { figure };
            Path.StrokeThickness = Width;
            Path.Data = figures;
            // Stored normalised; a zero ActualWidth or ActualHeight makes this division give an
            // infinite or NaN coordinate.
            StrokeLine.Points.Add(new StrokePoint() { X = screenStartPoint.X / ActualWidth, Y = screenStartPoint.Y / ActualHeight });            
            LastPoint = screenStartPoint;
            DeviceId = deviceId;
        }

        /// <summary>
        /// Shared by every instance and indexed by ColourIndex.
        /// </summary>
        public static Color[] Palette { get; set; }

        public static double[] Widths { get; set; }

        /// <summary>
        /// Size used for every conversion between normalised and screen coordinates.
        /// </summary>
        public static double ActualWidth { get; set; }
        public static double ActualHeight { get; set; }

        /// <summary>
        /// The figure's start is left unset here; Rebuild takes it from Points[0], so line needs at
        /// least one point.
        /// </summary>
        public SketchPath(int deviceId, StrokeLine line)
        {
            StrokeLine = line;
           
            Path = new Path();
            Color = Palette[line.ColourIndex];
            Width = Widths[line.WidthIndex];
            Path.Stroke = new SolidColorBrush(Color);
            Path.StrokeEndLineCap = Path.StrokeStartLineCap = PenLineCap.Round;
            Path.StrokeMiterLimit = 1;
            figure = new PathFigure() { IsClosed = false, Segments = new PathSegmentCollection() };
            var figures = new PathGeometry();
            figures.Figures = new PathFigureCollection() { figure };
            Path.StrokeThickness = Width;
            Path.Data = figures;
            
            DeviceId = deviceId;

            Rebuild();
        }

        public Color Color { get; private set; }

        public double Width { get; private set; }
        
        public int DeviceId { get; private set; }

        public Path Path { get; private set; }

        /// <summary>
        /// Only Rebuild resets this; nothing in this class sets it true.
        /// </summary>
        public bool IsRebuildRequired { get; set; }

        public StrokeLine StrokeLine { get; set; }

        /// <summary>
        /// Updated by the screen-point constructor and Add(Point) only, not by Add(double, double).
        /// </summary>
        public Point LastPoint { get; private set; }


        public void Add(Point screenPoint)
        {
            StrokeLine.Add(screenPoint.X / ActualWidth, screenPoint.Y / ActualHeight);
            figure.Segments.Add(new LineSegment(new Point(screenPoint.X, screenPoint.Y), true));
            LastPoint = screenPoint;
        }


        /// <summary>
        /// Draws a normalised point; LastPoint stays unchanged.
        /// </summary>
        public void Add(double normalizedX, double normalizedY)
        {
            StrokeLine.Add(normalizedX, normalizedY);
            figure.Segments.Add(new LineSegment(new Point(normalizedX * ActualWidth, normalizedY * ActualHeight), true));
        }


        /// <summary>
        /// Points[0] becomes the start and each later point one segment, e.g. three points give a
        /// start and two segments.
        /// </summary>
        public void Rebuild()
        {
            var first = StrokeLine.Points[0];
            figure.StartPoint = new Point(first.X * ActualWidth, first.Y * ActualHeight);
            figure.Segments.Clear();
            for (var i = 1; i < StrokeLine.Points.Count; i++)
            {
                var point = StrokeLine.Points[i];
                figure.Segments.Add(new LineSegment(new Point(point.X * ActualWidth, point.Y * ActualHeight), true));
            }
            IsRebuildRequired = false;
        }
    }
}
