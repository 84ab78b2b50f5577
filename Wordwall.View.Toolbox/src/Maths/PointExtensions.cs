namespace MILATOR.Wordwall.View.Toolbox.Maths
{
    using System;
    using System.Windows;

    public static class PointExtensions
    {
        public static Point Rotate(this Point pointToRotate, double angle, Point pivotPoint)
        {
            Point pt = new Point(pointToRotate.X - pivotPoint.X, pointToRotate.Y - pivotPoint.Y);

            angle = angle * Math.PI / 180;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            pointToRotate.X = pt.X * cos - pt.Y * sin;
            pointToRotate.Y = pt.Y * cos + pt.X * sin;

            pointToRotate.X += pivotPoint.X;
            pointToRotate.Y += pivotPoint.Y;

            return pointToRotate;
        }

        /// <summary>
        /// Calculate the angle from one point to another. Use this instead of NormerexMaths for speed.
        /// </summary>
        /// <param name="pointFrom">The point to measure from</param>
        /// <param name="pointTo">The point to measure to</param>
        /// <returns>The angle between them</returns>
        public static double Bearing(this Point pointFrom, Point pointTo)
        {
            double xDiff = pointTo.X - pointFrom.X;
            double yDiff = pointTo.Y - pointFrom.Y;
            if (xDiff == 0 && yDiff == 0 || double.IsNaN(xDiff) || double.IsNaN(yDiff))
            {
                return 0;
            }

            double atan = Math.Atan2(xDiff, -yDiff);
            double degree = atan * 180 / Math.PI;

            // Only return 0-359.9...
            if (degree < 0)
            {
                degree += 360;
            }

            if (double.IsNaN(degree))
            {
                return 0;
            }
            return degree;
        }
    }
}
