/*
 * Draws a tick or a cross centred in the renderer's final area. Measure strips tags from the data
 * and parses it as an integer: a positive value selects a tick, while zero, negative or unparsable
 * data selects a cross. Measure also sets the mark size and creates the pen, so it has to run
 * before Render. GetBitmapSource returns null, so the base class's image resource produces no
 * image for this renderer.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Play.Rendering
{
    public class MarksRenderer : Renderer
    {
        private double size;

        private int marks;

        private const double strokeThickness = 0.06d;

        private Pen strokePen;

        #region Public Methods and Operators

        protected override System.Windows.Media.Imaging.BitmapSource GetBitmapSource()
        {
            return null;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Both shapes fill an s by s square whose top-left is the centring offset.
        /// </summary>
        public override void Render(DrawingContext context)
        {
            var s = this.size;
            var x = this.OffsetX;
            var y = this.OffsetY;
            if (this.marks > 0)
            {
                // Tick through (0, 2s/3), (s/3, s) and (s, 0); with s = 90 that is (0,60),
                // (30,90), (90,0).
                context.DrawLine(this.strokePen, new Point(x + 0, y + ((2 * s) / 3)), new Point(x + (s / 3), s + y));
                context.DrawLine(this.strokePen, new Point(x + (s / 3), y + s), new Point(x + s, y));

            }
            else
            {
                // The cross is the square's two diagonals.
                context.DrawLine(this.strokePen, new Point(x, y), new Point(x + s, s + y));
                context.DrawLine(this.strokePen, new Point(x + s, y), new Point(x, s + y));
            }
        }


        public override bool Measure(string data, int? cursorPosition, TileShapeEnum shape, FontFamily fontFamily, Brush brush, Brush stroke, double maxFontSize, System.Windows.TextAlignment alignment)
        {
            // The smallest of the three wins, e.g. maxFontSize 96 with 200x80 available gives 80.
            size = Math.Min(maxFontSize, Math.Min(AvailableSize.Width, AvailableSize.Height));

            if (int.TryParse(data.StripTags(), out marks))
            {
                this.InternalHeight = size;
                this.InternalWidth = size;

                // Thickness follows maxFontSize, not size: 96 gives 5.76.
                strokePen = new Pen(brush, strokeThickness * maxFontSize);
                

            }
            else
            {                
                this.InternalHeight = size;
                this.InternalWidth = size;
                // Zero forces the cross in Render.
                marks = 0;
                strokePen = new Pen(brush, strokeThickness * maxFontSize);
            }

            // Returns true for every input.
            return true;

        }


        #endregion

    }
}
