/*
 * Recognises a tap as a short, nearly stationary touch and scores it all or nothing: 1 on a match,
 * 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Gesture
{
    public class TapGesture : InputGesture
    {
        /// <summary>
        /// 30 × 10,000 ticks per millisecond × 10 gives 3,000,000 ticks, which is 300 ms.
        /// </summary>
        public const long MaximumTicks = 30 * TimeSpan.TicksPerMillisecond * 10;
        public const double DriftThreshold = 10;
        public override GestureEnum Type { get { return GestureEnum.Tap; } }

        public override double TestGestureMatch(List<Point> gesturePoints, long durationTicks, double? rotation)
        {
            // The drift limit is the square root of DriftThreshold, about 3.16, and it is compared
            // with the inherited maximumDeviation.
            double threshold = Math.Sqrt(DriftThreshold);
            if (durationTicks > MaximumTicks || maximumDeviation > threshold)
            {
                return 0;
            }
            return 1;
        }
    }
}
