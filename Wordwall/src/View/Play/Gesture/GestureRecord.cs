/*
 * Tracks one touch contact from press to release: the points it passes through, its timing and the
 * control it started on. The constructor starts a timer whose callback raises HoldCompleted unless
 * the contact has drifted or been released. On release the caller runs GetGesture, which scores
 * the points with the shared InputGesture tests. It may then turn the result into MultiTap or
 * DoubleTap, using the other live records and a static per-device tap history.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Play.Gesture
{
	internal class GestureRecord
	{
		/// <summary>
		/// Compared with squared distance, so 50 allows about 7.07 pixels. An offset of (5,5) gives
		/// 50 and keeps the hold, while (6,5) gives 61 and cancels it.
		/// </summary>
		const double driftThreshold = 50; // pixels squared
		const long doubleTapThreshold = 3000000; // 300ms in ticks

		public GestureRecord(int deviceId, ObjectControl control, Point position)
		{
			DeviceId = deviceId;
			Points = new List<Point>();
			StartTicks = DateTime.Now.Ticks;
			Points.Add(position);
			Control = control;
			var timer = new ThreadManager(ThreadEnum.DispatchToMain, 300, 1);
			timer.Execute += (s, e) =>
			{
				// GetGesture sets IsHoldAborted, so a timer that fires after release raises
				// nothing.
				if (IsHoldAborted) return;
				if (Points.Count > 1)
				{
					Point p1 = Points[0];
					for (int i = 1; i < Points.Count; i++)
					{
						Point p2 = Points[i];
						double distSquared = (p2 - p1).LengthSquared;
						if (distSquared > driftThreshold) return;
					}
				}
				if (HoldCompleted != null) HoldCompleted(this, EventArgs.Empty);
			};
			timer.Start();
		}

		public int DeviceId { get; private set; }
		public List<Point> Points { get; private set; }
		public long StartTicks { get; private set; }
		public long EndTicks { get; private set; }
		public long PreviousTapTicks { get; private set; }
		public ObjectControl Control { get; private set; }
		public bool IsHoldSent { get; set; }
		public bool IsHoldAborted { get; set; }

		public double? CenterX
		{
			// Mean X of all recorded points, or null when there are none; CenterY does the same
			// for Y.
			get { if (Points == null || Points.Count == 0) return null; double t = 0; foreach (var p in Points) t += p.X; t /= Points.Count; return t; }
		}

		public double? CenterY
		{
			get { if (Points == null || Points.Count == 0) return null; double t = 0; foreach (var p in Points) t += p.Y; t /= Points.Count; return t; }
		}

		public List<ObjectData> MultiTapObjects { get; private set; }
		public EventHandler HoldCompleted;

		static readonly InputGesture[] cartesianGestureList = new InputGesture[] { new TapGesture(), new LeftFlickGesture(), new RightFlickGesture(), new UpFlickGesture(), new DownFlickGesture() };
		static readonly InputGesture[] polarGestureList = new InputGesture[] { new TapGesture(), new RotateClockwiseGesture(), new RotateAntiClockwiseGesture() };
		static Dictionary<int, long> lastTapDictionary = new Dictionary<int, long>();

		public GestureEnum GetGesture(bool isMultitouch, Dictionary<int, GestureRecord> otherGestureRecords, double? rotation)
		{
			IsHoldAborted = true;
			EndTicks = DateTime.Now.Ticks;
			double lastMatch = double.PositiveInfinity;
			long durationTicks = EndTicks - StartTicks;
			GestureEnum result = GestureEnum.Hold;
			InputGesture.PreCalculate(Points);
			// A null rotation runs the tap and four flick tests. A rotation value runs the tap and
			// two rotation tests, which cast rotation to double and so depend on it being set.
			var list = (!rotation.HasValue) ? cartesianGestureList : polarGestureList;
			foreach (var gesture in list)
			{
				var match = gesture.TestGestureMatch(Points, durationTicks, rotation);
				// A score of at least 1 wins at once. Otherwise the smallest positive score wins,
				// so scores 0, 0.6 and 0.3 pick the third; if no score is positive the result
				// stays Hold.
				if (match >= 1)
				{
					result = gesture.Type;
					break;
				}
				if (match < lastMatch && match > 0)
				{
					lastMatch = match;
					result = gesture.Type;
				}
			}
			MultiTapObjects = null;

			// With multitouch, Tap or Hold becomes MultiTap, listing the objects of the other
			// contacts' controls but skipping null controls and this record's own control. It
			// returns before the tap history is read or written.
			if (isMultitouch && otherGestureRecords.Count > 0)
			{
				if (result == GestureEnum.Tap || result == GestureEnum.Hold)
				{
					var objList = new List<ObjectData>();
					foreach (var gr in otherGestureRecords.Values)
					{
						if (gr.Control != null && gr.Control != this.Control) objList.Add(gr.Control.ObjectData);
					}
					MultiTapObjects = objList;
					return GestureEnum.MultiTap;
				}
			}

			if (result == GestureEnum.Tap)
			{
				long lastTime;
				if (lastTapDictionary.TryGetValue(DeviceId, out lastTime))
				{
					long duration = this.EndTicks - lastTime;
					// The static history, shared by all records and keyed by device, keeps the end
					// ticks of the last single tap. A tap ending at 10,000,000 after one at
					// 8,000,000 gives 2,000,000, which is below the threshold, so the result is
					// DoubleTap. Removing the entry makes a third quick tap start a new pair.
					if (duration < doubleTapThreshold)
					{
						lastTapDictionary.Remove(DeviceId);
						return GestureEnum.DoubleTap;
					}
				}
				lastTapDictionary[DeviceId] = EndTicks;
			}

			return result;
		}

		public string ToDebug()
		{
			if (Control == null) return " X | id=" + DeviceId;
			return Control.ToString() + " | id=" + DeviceId;
		}
	}
}
