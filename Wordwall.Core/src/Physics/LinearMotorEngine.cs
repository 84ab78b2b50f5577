/*
 * Drives a position along a looping range with a geared motor model. A System.Timers timer fires
 * once every 20 ms and is re-armed at the end of each tick. On each tick the velocity moves toward
 * a target set by Gear and Power, and the position then steps by that velocity and wraps between
 * the minimum and maximum. Listeners are told of each move and may revert it. The engine stops and
 * raises Stopped once it is at rest in gear zero. Ticks and Dispose share one lock, and the timer
 * is created on demand, so the engine can start again after stopping.
 */
using System;
using System.Timers;

namespace MILATOR.Wordwall.Core.Physics
{
    public class LinearMotorEngine : IDisposable, IConveyorEngine
    {
        private int gear;

        private RevertableEventHandler positionChanged;

        /// <summary>
        /// Raised on the timer thread, inside the lock, once velocity and gear are both zero.
        /// </summary>
        public EventHandler Stopped;

        public LinearMotorEngine()
        {
        }

        public double Acceleration { get; set; }

        public double Drag { get; set; }

        public int MinGear { get; set; }

        public int MaxGear { get; set; }

        public double Power { get; set; }

        public double MinSpeed { get; set; }

        /// <summary>
        /// Values outside MinGear to MaxGear, or equal to the current gear, are ignored; an
        /// accepted change starts the timer if it is not running.
        /// </summary>
        public int Gear { get { return gear; } set { if (value >= MinGear && value <= MaxGear && value != gear) { gear = value;  if (timer == null || !isTimerRunning) Start(); } } }

        /// <summary>
        /// Returns false when the gear could not move, such as at MinGear.
        /// </summary>
        public bool ShiftGearDown()
        {
            int oldGear = gear;
            Gear = Gear - 1;
            return !(oldGear == gear);
        }

        public bool ShiftGearUp()
        {
            int oldGear = gear;
            Gear = Gear + 1;
            return !(oldGear == gear);
        }

        public double Position { get; set; }

        public double Velocity { get; set; }

        public double MaximumPosition { get; set; }

        public double MinimumPosition { get; set; }

        public event RevertableEventHandler PositionChanged { add { positionChanged += value; } remove { positionChanged -= value; } }

        private bool isTimerRunning;

        private ElapsedEventHandler timerTick;

        private readonly object timerLock = new object();

        private Timer timer;

        /// <summary>
        /// The timer is one-shot (AutoReset false), so ticks never overlap; each tick calls Start
        /// again to schedule the next.
        /// </summary>
        public void Start()
        {
            if (timer == null)
            {
                // Set up timer
                timerTick = ProcessTimer;
                timer = new Timer();
                timer.Elapsed += timerTick;
                timer.Interval = 20;
                timer.AutoReset = false;
            }

            isTimerRunning = true;
            timer.Start();
        }

        public void Stop()
        {
            Dispose();
        }

        private void ProcessTimer(object source, ElapsedEventArgs e)
        {
            // Mutually exclusive - you can only be doing one thing to the rows/columns at once
            lock (timerLock)
            {
                // A tick already queued when Dispose ran finds the timer null and does nothing.
                if (timer == null)
                {
                    // Called after being disposed
                    return;
                }
                // Apply acceleration..
                double oldPosition = Position;
                // Target velocity is a signed square of the gear: gear 2 with power 0.5 gives 2,
                // and gear -2 gives -2.
                double noise2 = Gear * Power * Math.Abs(Gear);
                double accel = noise2 - Velocity;
                // Rising toward the target uses Acceleration, otherwise Drag; e.g. target 2,
                // velocity 0 and Acceleration 0.1 give velocity 0.2.
                if (noise2 > Velocity)
                    accel = accel * Acceleration;
                else
                    accel = accel * Drag; // Deceleration..
                Velocity = Velocity + accel;
                // Apply minimum speed cut-off..
                if (Velocity < MinSpeed && Velocity > -MinSpeed)
                    Velocity = 0;
                // Apply velocity for a single unit of time (one tick)..
                Position = Position + Velocity;
                // apply bounds to position checking for overshoot (loop)..
                ApplyLoopBounding();

                // Listeners are only told while moving, and a revert restores the position but
                // keeps the new velocity.
                if (this.positionChanged != null && this.Velocity != 0)
                {
                    var args = new RevertableEventArgs();
                    positionChanged(this, args);

                    if (args.Revert)
                        this.Position = oldPosition;
                }

                if (this.Velocity == 0 && Gear == 0)
                {
                    // Stop disposes the timer from inside the lock; the lock is re-entrant for the
                    // same thread, so this does not block.
                    Stop();

                    if (Stopped != null)
                        Stopped(this, EventArgs.Empty);
                }
                else
				{
					// Re-arms the one-shot timer for the next tick.
					Start();
				}
            }
        }


		/// <summary>
		/// Stops the engine, and releases any references to read-to-dispose objects.
		/// </summary>
		public void Dispose()
		{
			// Shares the tick lock so the timer is never torn down in the middle of a tick.
			lock (timerLock)
			{
				if (timer != null)
				{
					timer.Elapsed -= ProcessTimer;
					timer.Stop();
					timer.Dispose();
					timer = null;
				}
				isTimerRunning = false;
			}
		}
        
		/// <summary>
		/// Wraps once per tick: with range 0 to 100, a position of 103 becomes 3 and -4 becomes 96.
		/// </summary>
		protected void ApplyLoopBounding()
        {
            if (Position > MaximumPosition)
                Position += (MinimumPosition - MaximumPosition);
            if (Position < MinimumPosition)
                Position += (MaximumPosition - MinimumPosition);
        }
    }
}
