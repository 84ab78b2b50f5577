using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace MILATOR.Wordwall.Core.Physics
{
    /// <summary>
    /// One-axis scroller whose position wraps between the bounds, with drag, optional snapping
    /// between evenly spaced points and a one-shot timer re-armed every tick.
    /// </summary>
    public class LinearFrictionEngine : IDisposable, IConveyorEngine
    {
        private const double maximumTime = 20;

        #region Private dependencies
        private readonly object timerLock = new object();
        #endregion

        #region Flags
        private bool isTimerRunning;
        #endregion

        #region Drag processing data
        private Timer timer;
        private ElapsedEventHandler timerTick;

        // For touch method
        private bool isTouchDown;
        private double currentTouchPosition;
        private double lastTouchPosition;
        private double currentTouchRadius;
        #endregion

        #region Events
        private RevertableEventHandler positionChanged;
        public event RevertableEventHandler PositionChanged
        {
            add { positionChanged += value; }
            remove { positionChanged -= value; }
        }

        /// <summary>
        /// A public delegate field raised on the timer thread once the engine halts.
        /// </summary>
        public EventHandler Stopped;
        #endregion

        #region Constructors
        public LinearFrictionEngine()
        {
            // With the largest minimum, any acceleration counts as small, so the engine stops as
            // soon as velocity is 0.
            MinimumAcceleration = double.MaxValue;
            MinimumPosition = double.MinValue;
            MaximumPosition = double.MaxValue;
            currentTouchRadius = 1;
        }
        #endregion

        #region Properties

        #region Editable fields
        #region Touch Fields

        /// <summary>
        /// The maximum velocity derived while dragging, without inertial influence.
        /// </summary>
        public double TouchFriction { get; set; }
        #endregion

        #region Inertia Fields

        /// <summary>
        /// The constant lag on the motion when the conveyor is moving.
        /// </summary>
        public double ConstantDrag { get; set; }

        /// <summary>
        /// The lag on the motion as a factor of movement speed.
        /// </summary>
        public double FirstOrderDrag { get; set; }

        /// <summary>
        /// The maximum speed at which the environment can move, and at which the engine will be processed.
        /// </summary>
        public double MaximumSpeed { get; set; }

        /// <summary>
        /// The minimum speed at which the engine will be processed.
        /// </summary>
        public double MinimumSpeed { get; set; }

        /// <summary>
        /// The maximum position for the engine. The engine loops between the ending position and the starting position.
        /// </summary>
        public double MaximumPosition { get; set; }

        /// <summary>
        /// The minimum position for the engine. The engine loops between the ending position and the starting position.
        /// </summary>
        public double MinimumPosition { get; set; }

        /// <summary>
        /// Whether or not to apply engine ridging.
        /// </summary>
        public bool IsRidged { get; set; }

        /// <summary>
        /// The force which should be applied to re-ridge the engine.
        /// </summary>
        public double RidgeForce { get; set; }

        /// <summary>
        /// The spacing between interval points which the engine ridges.
        /// </summary>
        public double RidgeSpacing { get; set; }
        public double MinimumAcceleration { get; set; }

        #endregion
        #endregion

        #region Object variables
        public double Position { get; set; }
        /// <summary>
        /// The position over time. The distance per tick.
        /// </summary>
        public double Velocity { get; set; }

        /// <summary>
        /// The speed over time. The distance divergence per tick.
        /// </summary>
        public double Acceleration { get; set; }
        #endregion
        #endregion

        #region Methods

        #region Engine Control Methods
        /// <summary>
        /// Starts the physics engine.
        /// </summary>
        public void Start()
        {
            lock (timerLock)
            {
                if (timer == null)
                {
                    //Need to create new timer
                    timerTick = new ElapsedEventHandler(ProcessTimer);
                    timer = new Timer();
                    timer.Elapsed += timerTick;
                    timer.Interval = maximumTime;
                    timer.AutoReset = false;
                }
                isTimerRunning = true;
                timer.Start();
            }
        }

        /// <summary>
        /// Stops the physics engine.
        /// </summary>
        public void Stop()
        {
            Dispose();
        }
        #endregion

        #region Timer Methods
        /// <summary>
        /// Processes an update tick from the timer.
        /// </summary>
        /// <param name="source">The source of the timer event.</param>
        /// <param name="e">The event arguments for this event.</param>
        private void ProcessTimer(object source, ElapsedEventArgs e)
        {
            lock (timerLock)
            {
                if (timer == null)
                    return;

                // Remember the old velocity, so we can calculate the difference and the acceleration.
                double oldVelocity = Velocity;

                if (isTouchDown)
                    CalculateTouch();

                CalculateDrag();

                if (IsRidged)
                    CalculateRidging();

                // Remember the old position, so we can revert to it if requested.
                double oldPosition = Position;
                // Velocity below MinimumSpeed becomes 0, which is what lets the engine stop.
                Velocity = Limit(Velocity, MinimumSpeed, MaximumSpeed);
                Position += Velocity;

                // Measured before wrapping so a wrap is not seen as a jump in speed.
                Acceleration = Velocity - oldVelocity;
                ApplyLoopBounding();

                // No notice is sent on a tick with no movement. A revert restores the pre-move
                // position but keeps the new velocity.
                if (positionChanged != null && Velocity != 0)
                {
                    // Notify listeners of the new position, which they may revert.
                    var revertableEventArgs = new RevertableEventArgs();
                    positionChanged(this, revertableEventArgs);

                    if (revertableEventArgs.Revert)
                    {
                        Position = oldPosition;
                    }
                }

                // When the engine has stopped moving and is no longer accelerating, it is stopped.
                if (Velocity == 0 &&
                    Math.Abs(Acceleration) < MinimumAcceleration)
                {
                    Stop();
                    if (Stopped != null)
                    {
                        Stopped(this, EventArgs.Empty);
                    }
                }
                else
                    Start();
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the physics engine.
        /// </summary>
        public void Dispose()
        {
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
        #endregion

        #region Touch Methods
        /// <summary>
        /// Process the down-click touch detection.
        /// </summary>
        /// <param name="touchPosition">The touch position.</param>
        /// <param name="touchRadius">The touch radius.</param>
        public void TouchDown(double touchPosition, double touchRadius = 1)
        {
            if (!isTouchDown)
            {
                lastTouchPosition = touchPosition;
            }
            currentTouchPosition = touchPosition;
            currentTouchRadius = touchRadius;
            isTouchDown = true;
            if (timer == null || !isTimerRunning)
            {
                Start();
            }
        }

        /// <summary>
        /// Process the up-click touch detection.
        /// </summary>
        public void TouchUp()
        {
            isTouchDown = false;
        }

        protected void CalculateTouch()
        {
            var distance = currentTouchPosition - lastTouchPosition;
            lastTouchPosition = currentTouchPosition;

            // TouchFriction times the touch radius caps how far velocity moves toward the finger
            // per tick: friction 2, radius 3 allows 6.
            Velocity += Limit(distance - Velocity, TouchFriction * currentTouchRadius);
        }
        #endregion

        #region Inertia Methods
        protected void CalculateDrag()
        {
            // Constant drag opposes motion but cannot exceed the current speed, so by itself it
            // cannot reverse the direction.
            var cd = Limit(Math.Sign(Velocity) * ConstantDrag, Math.Abs(Velocity));
            var fd = Velocity * FirstOrderDrag;
            Velocity -= cd + fd;
        }

        protected void CalculateRidging()
        {
            // The floor keeps the ratio between 0 and 1 for negative positions as well; a
            // RidgeSpacing of 0 gives infinity or NaN.
            int intervals = (int)Math.Floor(Position / RidgeSpacing);
            double distFromInterval = Position - intervals * RidgeSpacing;

            double ridgeRatio = distFromInterval / RidgeSpacing;
            // Ratio will be 0 if position is exactly on interval, 0.5 if exactly mid interval.

            double ridgeDistance = 0.5 - ridgeRatio;
            // Distance from mid-point between steps.

            Velocity += RidgeForce * ridgeDistance;
        }

        protected void ApplyLoopBounding()
        {
            // Wraps by one span, so a step longer than the whole span still lands outside the
            // bounds.
            if (Position > MaximumPosition)
            {
                Position += MinimumPosition - MaximumPosition;
            }
            if (Position < MinimumPosition)
            {
                Position += MaximumPosition - MinimumPosition;
            }
        }
        #endregion

        protected static double Limit(double value, double limit)
        {
            if (Math.Abs(value) > limit)
            {
                if (value < 0)
                    value = -limit;
                else
                    value = limit;
            }
            return value;
        }

        protected static double Limit(double value, double minimum, double maximum)
        {
            var magnitude = Math.Abs(value);

            if (magnitude < minimum)
                return 0;

            if (magnitude > maximum)
            {
                if (value < 0)
                    return -maximum;
                else
                    return maximum;
            }

            return value;
        }
        #endregion
    }
}
