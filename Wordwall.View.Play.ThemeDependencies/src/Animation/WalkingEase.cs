/*
 * Eases time as a straight ramp plus Height-sized bumps of sin²(Steps·π·t), which return to zero
 * at each multiple of 1/Steps.
 */
using System;
using System.Windows.Media.Animation;

namespace MILATOR.Wordwall.View.Play.Animation
{
	public class WalkingEase : IEasingFunction
	{

		public double Height
		{
			get;
			set;
		}
		private int steps;
		public int Steps
		{
			get { return steps; }
			set
			{
				steps = value;
				k = steps*Math.PI;
			}
		}

		public WalkingEase()
			: base()
		{
		}

		double Square(double x)
		{
			return x * x;
		}
		#region IEasingFunction Members
		double k;


		public double Ease(double normalizedTime)
		{
			// Example: with Steps 2, t 0.25 gives 0.25 + Height; k stays 0 until Steps is set, so
			// easing is linear.
			return normalizedTime + Square(Math.Sin(k * normalizedTime)) * Height;
		}

		#endregion
	}
}
