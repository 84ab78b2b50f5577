/*
 * Scores a recorded touch path against gesture shapes. PreCalculate stores statistics of the
 * points in static fields shared by every gesture, and each subclass's TestGestureMatch reads
 * them. PreCalculate must therefore run on the same points just before the tests. The rotation
 * tests return 0 for no match and otherwise the path's linear fit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Gesture
{
	public abstract class InputGesture
	{
		public abstract GestureEnum Type { get; }
		public abstract double TestGestureMatch(List<Point> gesturePoints, long durationTicks, double? rotation);
		protected const long ticksToMs = 10000;

		protected static double maximumDeviation;
		protected static double standardDeviation;
		protected static double linearOffset;
		protected static double linearSlope;
		protected static double linearAngle;
		protected static double linearFit;
		protected static double linearDistance;

		public static void PreCalculate(List<Point> gesturePoints)
		{
			if (gesturePoints.Count == 0)
			{
				linearAngle = 0;
				linearFit = 0;
				linearDistance = 0;
				return;
			}
			Point avgPoint = new Point(0.0, 0.0);
			foreach (var p in gesturePoints)
			{
				avgPoint.X += p.X;
				avgPoint.Y += p.Y;
			}
			// avgPoint is now the centroid. maximumDeviation becomes the largest squared distance
			// from it divided by the point count, and standardDeviation becomes the mean squared
			// distance.
			avgPoint.X /= gesturePoints.Count;
			avgPoint.Y /= gesturePoints.Count;
			double total = 0;
			double max = 0;
			foreach (var p in gesturePoints)
			{
				Vector vector = avgPoint - p;
				double len = vector.LengthSquared;
				if (len > max) max = len;
				total += len;
			}
			maximumDeviation = max / gesturePoints.Count;
			standardDeviation = total / gesturePoints.Count;
			LinearFit(gesturePoints);
		}

		public static void LinearFit(List<Point> gesturePoints)
		{
			// Direction and length come from the first and last points only. Atan2 gives an angle
			// in (-π, π], measured with Y growing downward as on screen.
			var vector2 = gesturePoints[gesturePoints.Count - 1] - gesturePoints[0];
			linearAngle = Math.Atan2(vector2.Y, vector2.X);
			linearDistance = vector2.Length;
			double x1 = gesturePoints[0].X;
			double y1 = gesturePoints[0].Y;
			double x2 = gesturePoints[gesturePoints.Count - 1].X;
			double y2 = gesturePoints[gesturePoints.Count - 1].Y;
			double yTotal = 0, xTotal = 0;
			foreach (var p in gesturePoints)
			{
				yTotal += p.Y;
				xTotal += p.X;
			}
			xTotal /= gesturePoints.Count;
			yTotal /= gesturePoints.Count;
			// A vertical chord would divide by zero, so the slope is set to 1000000 instead;
			// linearOffset is the y-intercept of the line through the endpoints.
			if (x1 == x2) linearSlope = 1000000; else linearSlope = (y2 - y1) / (x2 - x1);
			linearOffset = y1 - linearSlope * x1;
			linearFit = 0;
			// Each interior point adds its detour s1 + s2 − linearDistance, which is 0 on the
			// chord. For (0,0), (3,4), (6,0) this gives 5 + 5 − 6 = 4, so linearFit = 1 − 4/6 ≈
			// 0.33; a straight stroke scores 1.
			for (int p = 1; p < gesturePoints.Count - 1; p++)
			{
				var pv1 = gesturePoints[p] - gesturePoints[0];
				double s1 = pv1.Length;
				double s2 = (gesturePoints[p] - gesturePoints[gesturePoints.Count - 1]).Length;
				linearFit += s1 + s2 - linearDistance;
			}
			linearFit = 1.0 - linearFit / linearDistance;
		}
		protected static double AdjustLinearAngle(double rotationalAdjustment)
		{
			// Subtracts the rotation and wraps the result back by one turn. For example, angle 3.0
			// minus −0.5 gives 3.5, which becomes 3.5 − 2π ≈ −2.78.
			if (rotationalAdjustment == 0) return linearAngle;
			double temp = linearAngle - rotationalAdjustment;
			if (temp > Math.PI) temp -= 2 * Math.PI;
			if (temp < -Math.PI) temp += 2 * Math.PI;
			return temp;
		}
	}

	public abstract class RotateGesture : InputGesture
	{
		/// <summary>
		/// 45 degrees in radians, about 0.785; FlickGesture's 30 degrees is about 0.524.
		/// </summary>
		protected const double angleTolerance = 45.0 / 360.0 * 2 * Math.PI;
		protected const double minimumLinearFit = 0.4;
		protected const double minimumDistance = 15.0;
	}

	public abstract class FlickGesture : InputGesture
	{
		protected const double angleTolerance = 30.0 / 360.0 * 2 * Math.PI;
		protected const double minimumLinearFit = 0.25;
		protected const double minimumDistance = 20.0;
	}

	public class RotateClockwiseGesture : FlickGesture
	{
		public override GestureEnum Type
		{
			get { return GestureEnum.RotateClockwise; }
		}

		public override double TestGestureMatch(List<Point> gesturePoints, long durationTicks, double? rotation)
		{
			double actualAngle = AdjustLinearAngle((double)rotation);
			// Matches when the adjusted angle lies within angleTolerance of +π/2, the stroke is at
			// least minimumDistance long and linearFit is at least minimumLinearFit. The
			// anticlockwise test does the same around −π/2.
			double angleDiff = Math.Abs(actualAngle - Math.PI / 2);
			if (angleDiff > angleTolerance || linearFit < minimumLinearFit || linearDistance < minimumDistance) return 0;
			return linearFit;
		}
	}

	public class RotateAntiClockwiseGesture : FlickGesture
	{
		public override GestureEnum Type
		{
			get { return GestureEnum.RotateAntiClockwise; }
		}

		public override double TestGestureMatch(List<Point> gesturePoints, long durationTicks, double? rotation)
		{
			double actualAngle = AdjustLinearAngle((double)rotation);
			double angleDiff = Math.Abs(actualAngle + Math.PI / 2);
			if (angleDiff > angleTolerance || linearFit < minimumLinearFit || linearDistance < minimumDistance) return 0;
			return linearFit;
		}
	}
}
