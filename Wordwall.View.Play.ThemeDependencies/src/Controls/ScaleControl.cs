using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas.Scale;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// The value axis of a bar graph: a line with evenly spaced marks labelled from Min to Max,
    /// drawn by the control itself over its template.
    /// </summary>
    public class ScaleControl : ObjectControl
    {
        private const double markLength = 8;
        private const double labelGap = 4;
        private const double minimumLabelSpacing = 30;

        public ScaleControl(ScaleData data)
            : base(data)
        {
            Min = data.Min;
            Max = data.Max;
        }

        public bool IsVertical
        {
            get { return ((ScaleData)ObjectData).Orientation == ScaleOrientation.Vertical; }
        }

        public double Min { get; set; }

        public double Max { get; set; }

        /// <summary>
        /// Draws the axis again for the current Min and Max.
        /// </summary>
        public void Redraw()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// The width a vertical scale of the given thickness and height needs to show its widest
        /// label beside its marks.
        /// </summary>
        public double GetDesiredLabelWidth(double thickness, double height)
        {
            double widest = 0;
            double step = GetStep(height);
            for (double value = Min; value <= Max + step / 2; value += step)
            {
                widest = Math.Max(widest, MakeLabel(value).WidthIncludingTrailingWhitespace);
            }
            return widest + labelGap + markLength;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            Pen pen = new Pen(Foreground ?? Brushes.Black, 2);
            double length = IsVertical ? ActualHeight : ActualWidth;
            if (length <= 0 || Max <= Min)
            {
                return;
            }

            double step = GetStep(length);
            if (IsVertical)
            {
                drawingContext.DrawLine(pen, new Point(ActualWidth, 0), new Point(ActualWidth, ActualHeight));
            }
            else
            {
                drawingContext.DrawLine(pen, new Point(0, 0), new Point(ActualWidth, 0));
            }

            for (double value = Min; value <= Max + step / 2; value += step)
            {
                double offset = (value - Min) / (Max - Min) * length;
                FormattedText label = MakeLabel(value);
                if (IsVertical)
                {
                    double y = ActualHeight - offset;
                    drawingContext.DrawLine(pen, new Point(ActualWidth - markLength, y), new Point(ActualWidth, y));
                    drawingContext.DrawText(label, new Point(ActualWidth - markLength - labelGap - label.WidthIncludingTrailingWhitespace, y - label.Height / 2));
                }
                else
                {
                    drawingContext.DrawLine(pen, new Point(offset, 0), new Point(offset, markLength));
                }
            }
        }

        /// <summary>
        /// Whole-number steps of 1, 2 or 5 times a power of ten, far enough apart for the labels.
        /// </summary>
        private double GetStep(double length)
        {
            double range = Max - Min;
            if (range <= 0 || length <= 0)
            {
                return 1;
            }
            double maximumMarks = Math.Max(1, Math.Floor(length / minimumLabelSpacing));
            double rough = range / maximumMarks;
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double step = power;
            foreach (double factor in new[] { 1.0, 2.0, 5.0, 10.0 })
            {
                step = factor * power;
                if (step >= rough)
                {
                    break;
                }
            }
            return Math.Max(1, step);
        }

        private FormattedText MakeLabel(double value)
        {
            return new FormattedText(value.ToString(CultureInfo.CurrentUICulture), CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black);
        }
    }
}
