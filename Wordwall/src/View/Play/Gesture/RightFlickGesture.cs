/*
 * Scores a stroke as a rightward flick from the line fit computed in FlickGesture, returning the
 * fit quality on a match and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Gesture
{
    public class RightFlickGesture : FlickGesture
    {
        public override GestureEnum Type { get { return GestureEnum.RightFlick; } }
        public override double TestGestureMatch(System.Collections.Generic.List<Point> gesturePoints, long durationTicks, double? rotation)
        {
            // Rejects the stroke unless the fitted angle is within angleTolerance of 0 radians,
            // the fit is good enough and the stroke spans at least 20 units.
            if (Math.Abs(linearAngle) > angleTolerance || linearFit < minimumLinearFit || linearDistance < 20)
            {
                return 0;
            }
            return linearFit;
        }
    }
}
