/*
 * Scores a stroke as a leftward flick from the line fit computed in FlickGesture, returning the
 * fit quality on a match and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Gesture
{
    public class LeftFlickGesture : FlickGesture
    {
        public override GestureEnum Type { get { return GestureEnum.LeftFlick; } }
        public override double TestGestureMatch(System.Collections.Generic.List<Point> gesturePoints, long durationTicks, double? rotation)
        {
            // Negative angles are shifted up by 2π so that a stroke near −π counts as near π. For
            // example, −3.0 becomes about 3.283, which is 0.142 from π instead of about 6.14.
            double leftAngle = (linearAngle < 0) ? linearAngle + 2 * Math.PI : linearAngle;
            if (Math.Abs(leftAngle - Math.PI) > angleTolerance || linearFit < minimumLinearFit || linearDistance < 20)
            {
                return 0;
            }
            return linearFit;
        }
    }
}
