/*
 * Computes the outline of a pie wedge for a circle whose radius is the constructor argument.
 * GetSegmentPath returns the geometry and, as a side effect, sets the public properties to the
 * wedge's width and to a rectangle that fits inside it, so callers read those properties only
 * after that call.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play.Controls.Helpers
{
	internal class SegmentPathCalculator
	{
		private double segmentHeightInitial;

		public double SegmentHeight
		{
			get;
			private set;
		}

		public double SegmentAngle
		{
			get;
			private set;
		}

		public double Width
		{
			get;
			private set;
		}

		public double SegmentWidth
		{
			get;
			private set;
		}

		public double SegmentLeft
		{
			get;
			private set;
		}

		public double SegmentTop
		{
			get;
			private set;
		}

		public SegmentPathCalculator(double segmentHeightIn)
		{
			this.segmentHeightInitial = segmentHeightIn;
		}

		public Geometry GetSegmentPath(double sweepAngle)
		{
			Geometry result;
			// Only an exact 360 produces the full circle, and that branch sets Width alone; a zero
			// sweep returns null and sets no property at all.
			if (sweepAngle == 360.0)
			{
				this.Width = 2.0 * this.segmentHeightInitial;
				result = new EllipseGeometry(new Point(this.segmentHeightInitial, this.segmentHeightInitial), this.segmentHeightInitial, this.segmentHeightInitial);
			}
			else
			{
				if (sweepAngle == 0.0)
				{
					result = null;
				}
				else
				{
					double num = -sweepAngle / 2.0;
					double num2 = sweepAngle / 2.0;
					double num3 = -sweepAngle / 4.0;
					double num4 = sweepAngle / 4.0;
					// Centre x: up to 180 degrees the chord is the widest part, so the centre sits
					// half a chord in (sweep 90, radius 100 gives 70.71); wider sweeps pass the
					// horizontal and need the full radius.
					double num5 = (sweepAngle > 180.0) ? this.segmentHeightInitial : (Math.Sin(num2 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial);
					Point point;
					// The arc's start and end points mirror each other about the vertical through
					// the centre, so the wedge points up with its tip at the circle's centre.
					point = new Point(num5 - Math.Sin(num2 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial, this.segmentHeightInitial - Math.Cos(num * 3.1415926535897931 / 180.0) * this.segmentHeightInitial);
					Point point2;
					point2 = new Point(num5 + Math.Sin(num2 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial, this.segmentHeightInitial - Math.Cos(num2 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial);
					Point point3;
					// Arc points a quarter sweep either side of the top give the top corners of
					// the inner rectangle.
					point3 = new Point(num5 + Math.Sin(num3 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial, this.segmentHeightInitial - Math.Cos(num3 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial);
					Point point4;
					point4 = new Point(num5 + Math.Sin(num4 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial, this.segmentHeightInitial - Math.Cos(num4 * 3.1415926535897931 / 180.0) * this.segmentHeightInitial);
					Point point5;
					point5 = new Point(num5, this.segmentHeightInitial);
					PathGeometry pathGeometry = new PathGeometry();
					PathFigure pathFigure = new PathFigure();
					pathFigure.StartPoint = point;
					pathFigure.IsClosed = true;
					PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
					// IsLargeArc follows the sweep so that WPF draws the long way round once the
					// wedge passes 180 degrees.
					pathSegmentCollection.Add(new ArcSegment
					{
						Size = new Size(this.segmentHeightInitial, this.segmentHeightInitial),
						RotationAngle = 0.0,
						IsLargeArc = (sweepAngle > 180.0),
						SweepDirection = SweepDirection.Clockwise,
						Point = point2
					});
					pathSegmentCollection.Add(new LineSegment
					{
						Point = point5
					});
					pathSegmentCollection.Add(new LineSegment
					{
						Point = point
					});
					pathFigure.Segments = pathSegmentCollection;
					pathGeometry.Figures.Add(pathFigure);
					this.Width = 2.0 * num5;
					this.SegmentLeft = point3.X;
					this.SegmentTop = point3.Y;
					this.SegmentWidth = point4.X - point3.X;
					this.SegmentAngle = num;
					// The rectangle's bottom edge lies where its corners meet the wedge's straight
					// sides. Sweep 90, radius 100: left 32.44, top 7.61, width 76.54, height 100 -
					// 7.61 - 38.27 = 54.12.
					this.SegmentHeight = this.segmentHeightInitial - this.SegmentTop - Math.Tan((90.0 - num2) * 3.1415926535897931 / 180.0) * this.SegmentWidth / 2.0;
					result = pathGeometry;
				}
			}
			return result;
		}
	}
}
