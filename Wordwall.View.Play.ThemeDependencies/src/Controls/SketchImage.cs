/*
 * Draws a sketch as one path per stroke on a fixed-size canvas, and rebuilds all the paths
 * whenever its size changes.
 */
using System;
using System.Collections.Generic;

using System.Windows.Controls;

using MILATOR.Response.Webgame.Interface.Sketch;

using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
namespace MILATOR.Wordwall.View.Play.Controls
{
    public class SketchImage : Canvas
    {
        public SketchImage(Double width, Double height, List<Line> lines)
        {
            Width = width;
            Height = height;
            
            Strokes = StrokeLine.Convert(lines);
            
            SizeChanged += (s, e) =>
            {
                // SketchPath's ActualWidth and ActualHeight are set through the type, so every
                // sketch shares them; they are updated before the redraw uses them.
                SketchPath.ActualWidth = ActualWidth;
                SketchPath.ActualHeight = ActualHeight;
                if (Strokes != null)
                {
                    Redraw();
                }
            };
        }

        public List<StrokeLine> Strokes { get; set; }

        public void Redraw()
        {
            Children.Clear();
            if (Strokes != null)
            {
                foreach (StrokeLine line in Strokes)
                {
                    // Strokes with one point or none are skipped.
                    if (line.Points.Count > 1)
                    {
                        SketchPath path = new SketchPath(0, line);
                        path.Path.RenderedGeometry.Freeze();
                        Children.Add(path.Path);
                    }
                }
            }
        }
    }
}
