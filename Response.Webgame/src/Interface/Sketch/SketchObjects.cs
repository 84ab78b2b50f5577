using System.Collections.Generic;
using MILATOR.Webgames.Shared;

namespace MILATOR.Response.Webgame.Interface.Sketch
{
    /// <summary>
    /// Bound, actual point to draw on interface.
    /// </summary>
    public class Point
    {
        /// <summary>
        /// Coordinates are fractions of the drawing area; with valid digits they fall in 0..1.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>
    /// Bound, actual line to draw on interface.
    /// </summary>
    public class Line
    {
        public List<Point> Points { get; set; }
        /// <summary>
        /// Single-digit code taken from the character's offset from '0'.
        /// </summary>
        public int Colour { get; set; }
        public int Width { get; set; }
    }
}
