using System;
using System.ComponentModel;
using System.Timers;

namespace MILATOR.Wordwall.Core.Physics
{
    /// <summary>
    /// Drives a two-axis position plus zoom from a one-shot timer that re-arms itself each tick, so
    /// ticks never overlap; it stops itself once neither touch inertia nor an animation is moving
    /// it.
    /// </summary>
    public class ViewportEngine : IDisposable
    {
        #region Constants
        /// <summary>
        /// Fraction of the overshoot turned into a return velocity each tick: 20 units past a bound
        /// gives a velocity of 2 back toward it.
        /// </summary>
        private const double elasticBoundingConstant = 0.1;
        /// <summary>
        /// Scales the zoom gap up so zoom weighs about as much as position when the animation
        /// measures its remaining distance; a zoom gap of 0.05 counts as 5 units.
        /// </summary>
        private const double zoomToPositionRatio = 100;
        #endregion

        #region Private dependencies
        private readonly object timerLock = new object();
        private ISynchronizeInvoke syncObject;
        /// <summary>
        /// One instance is reused for every PositionChanged call, so a handler must not keep it
        /// after returning.
        /// </summary>
        private RevertableEventArgs revertableEventArgs = new RevertableEventArgs();
        #endregion

        #region Flags
        private bool isTimerRunning;
        private bool isPositionChanging;
        private bool isAnimating;
        #endregion

        #region Drag processing data
        private Timer timer;
        private ElapsedEventHandler timerTick;

        // For processing all methods
        private double speed;
        private double speedX;
        private double speedY;

        // For touch method
        private bool isTouchDown;
        private double currentTouchPositionX;
        private double lastTouchPositionX;
        private double currentTouchPositionY;
        private double lastTouchPositionY;
        #endregion

        #region Events
        /// <summary>
        /// A public delegate field, not an event, so outside code can also assign or invoke it
        /// directly; a handler setting Revert restores the position and zoom from before the
        /// change.
        /// </summary>
        public RevertableEventHandler PositionChanged;

        private EventHandler positionReached;
        /// <summary>
        /// Add and remove swap the delegate with compare-and-exchange, retrying until no other
        /// thread changed it in between, so subscriptions from any thread are not lost.
        /// </summary>
        public event EventHandler PositionReached
        {
            add
            {
                EventHandler newPositionReached;
                EventHandler existingPositionReached = positionReached;
                do
                {
                    newPositionReached = existingPositionReached;
                    EventHandler desiredValue = (EventHandler)Delegate.Combine(newPositionReached, value);
                    existingPositionReached = System.Threading.Interlocked.CompareExchange(ref positionReached, desiredValue, newPositionReached);
                } while (existingPositionReached != newPositionReached);
            }
            remove
            {
                EventHandler newPositionReached;
                EventHandler existingPositionReached = positionReached;
                do
                {
                    newPositionReached = existingPositionReached;
                    EventHandler desiredValue = (EventHandler)Delegate.Remove(newPositionReached, value);
                    existingPositionReached = System.Threading.Interlocked.CompareExchange(ref positionReached, desiredValue, newPositionReached);
                } while (existingPositionReached != newPositionReached);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Bounds start wide open so nothing is clamped or bounced until the caller narrows them.
        /// </summary>
        public ViewportEngine()
        {
            MinimumPositionX = double.MinValue;
            MaximumPositionX = double.MaxValue;
            MinimumPositionY = double.MinValue;
            MaximumPositionY = double.MaxValue;
            MaximumZoom = double.MaxValue;
            MinimumZoom = 0;
        }
        #endregion

        #region Properties

        #region Editable fields
        public ISynchronizeInvoke SyncObject
        {
            set
            {
                syncObject = value;
                // A timer that already exists must get the new object too, since Start only sets
                // it when first creating the timer.
                if (timer != null) timer.SynchronizingObject = value;
            }
        }

        #region Animation Fields

        /// <summary>
        /// The movement speed to animate towards. Desired movement speed.
        /// </summary>
        public double AnimateSpeed { get; set; }

        /// <summary>
        /// The speed that the animation accelerates by, as a factor of speed.
        /// </summary>
        public double AnimateAcceleration { get; set; }

        /// <summary>
        /// The speed of the animation at which the animation decelerates as it reaches the target position.
        /// </summary>
        public double AnimateMinimumSpeed { get; set; }

        /// <summary>
        /// The rate at which the animation decelerates the movement speed, as a factor of velocity.
        /// </summary>
        public double AnimateDampening { get; set; }
        #endregion

        #region Touch Fields
        /// <summary>
        /// The maximum velocity derived while dragging, without inertial influence.
        /// </summary>
        public double TouchFriction { get; set; }
        #endregion

        #region Inertia Fields
        /// <summary>
        /// The constant lag on the motion when the environment is dragging.
        /// </summary>
        public double ConstantDrag { get; set; }

        /// <summary>
        /// The lag on the motion as a factor of movement speed.
        /// </summary>
        public double FirstOrderDrag { get; set; }

        /// <summary>
        /// The maximum speed at which the environment can move.
        /// </summary>
        public double MaximumSpeed { get; set; }

        /// <summary>
        /// The minimum speed at which the environment can move.
        /// </summary>
        public double MinimumSpeed { get; set; }
        #endregion

        #region Position Fields

        /// <summary>
        /// The horizontal position bounds of the environment.
        /// </summary>
        public double MaximumPositionX { get; set; }
        public double MinimumPositionX { get; set; }

        /// <summary>
        /// The vertical position bounds of the environment.
        /// </summary>
        public double MaximumPositionY { get; set; }
        public double MinimumPositionY { get; set; }

        /// <summary>
        /// The zoom bounds of the environment.
        /// </summary>
        public double MaximumZoom { get; set; }
        public double MinimumZoom { get; set; }

        #endregion

        #endregion

        #region Object variables
        public double PositionX { get; set; }
        public double Speed { get; set; }
        public double VelocityX { get; set; }
        public double VelocityZ { get; set; }
        public double PositionY { get; set; }
        public double VelocityY { get; set; }
        public double Zoom { get; set; }
        public double AnimateZoom { get; set; }
        public double AnimatePositionX { get; set; }
        public double AnimatePositionY { get; set; }
        #endregion

        #endregion

        #region Methods

        #region Engine Control Methods
        /// <summary>
        /// Starts the physics engine.
        /// </summary>
        public void Start()
        {
            if (timer == null)
            {
                //Need to create new timer
                timerTick = new ElapsedEventHandler(ProcessTimer);
                timer = new Timer();
                timer.Elapsed += timerTick;
                timer.SynchronizingObject = syncObject;
                timer.Interval = 10;
                // One-shot timer; ProcessTimer calls Start again at the end of each tick, so the
                // next tick is never queued before the last one finished.
                timer.AutoReset = false;
            }
            isTimerRunning = true;
            timer.Start();
        }

        /// <summary>
        /// Stops the physics engine.
        /// </summary>
        public void Stop()
        {
            // Stopping throws the timer away; the next Start builds a new one.
            Dispose();
        }
        #endregion

        #region Position Animation Methods

        /// <summary>
        /// Causes the environment to move toward the specified position.
        /// </summary>
        /// <param name="positionX">The position to animate towards.</param>
        /// <param name="positionY">The position to animate towards.</param>
        /// <param name="zoom">The zooom to animate towards.</param>
        public void AnimateTo(double positionX, double positionY, double zoom)
        {
            // Only zoom is clamped; target positions may lie outside the position bounds.
            if (zoom < MinimumZoom)
                zoom = MinimumZoom;
            if (zoom > MaximumZoom)
                zoom = MaximumZoom;

            // Resets the current animation speed so each animation accelerates again from zero
            // toward AnimateSpeed.
            Speed = 0;
            AnimatePositionX = positionX;
            AnimatePositionY = positionY;
            AnimateZoom = zoom;
            isAnimating = true;
            // The engine has no timer while idle, so a new animation has to start one.
            if (timer == null || !isTimerRunning)
                Start();
        }

        /// <summary>
        /// Causes the environment to animate out.
        /// </summary>
        public void AnimateOut()
        {
            AnimateTo(0, 0, MinimumZoom);
        }

        /// <summary>
        /// Instantly moves the environment to the specified position.
        /// </summary>
        /// <param name="positionX">The position to animate towards.</param>
        /// <param name="positionY">The position to animate towards.</param>
        /// <param name="zoom">The position to animate towards.</param>
        public void JumpTo(double positionX, double positionY, double zoom)
        {
            var revertX = this.PositionX;
            var revertY = this.PositionY;
            var revertZoom = this.Zoom;

            // Setting the animation target to the new position as well keeps a later tick from
            // pulling the view back to an old target.
            this.AnimatePositionX = this.PositionX = positionX;
            this.AnimatePositionY = this.PositionY = positionY;
            this.AnimateZoom = this.Zoom = zoom;

            // Unlike a tick, this raises PositionChanged straight away, on the caller's thread.
            this.isAnimating = false;
            this.OnPositionChanged(revertX, revertY, revertZoom);
        }

        /// <summary>
        /// Instantly moves the environment to the out position.
        /// </summary>
        public void JumpOut()
        {
            JumpTo(0, 0, MinimumZoom);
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
                // A tick that was already waiting on the lock when Dispose ran finds the timer
                // gone and does nothing.
                if (timer == null)
                    return;

                // If the object isn't moving or animating, don't waste processor time with it.
                if (!isPositionChanging && !isAnimating)
                {
                    // PositionReached handlers run once, after Stop, and are then cleared, so
                    // every subscription fires for a single arrival only.
                    Stop();
                    EventHandler reached = System.Threading.Interlocked.Exchange(ref positionReached, null);
                    if (reached != null)
                    {
                        reached(this, EventArgs.Empty);
                    }
                    return;
                }

                // Captured before any motion so a handler can roll back this whole tick.
                var revertX = this.PositionX;
                var revertY = this.PositionY;
                var revertZoom = this.Zoom;

                if (isPositionChanging)
                {
                    if (isTouchDown)
                        CalculateTouch();

                    CalculateDrag();
                    ApplyBounding();

                    // Velocity is split into magnitude and unit direction so the speed limits
                    // apply to the combined speed, not each axis apart; these fields also feed
                    // CalculateDrag on the next tick.
                    speed = RootMeanSquare(VelocityX, VelocityY);
                    speedX = speed == 0 ? 0 : VelocityX / speed;
                    speedY = speed == 0 ? 0 : VelocityY / speed;

                    // Below MinimumSpeed the speed snaps to 0, which is what ends the inertia
                    // phase.
                    speed = Limit(speed, MinimumSpeed, MaximumSpeed);

                    PositionX += speed * speedX;
                    PositionY += speed * speedY;

                    // Once there is no more motion, disable processing.
                    if (speed == 0)
                        isPositionChanging = false;
                }
                if (isAnimating)
                {
                    double zoomAmount = (AnimateZoom - this.Zoom) * zoomToPositionRatio;
                    double dx = AnimatePositionX - PositionX;
                    double dy = AnimatePositionY - PositionY;
                    // Despite the name this is already the Euclidean length of the gap, so dist is
                    // its square root again.
                    double speeds = RootMeanSquare(dx, dy, zoomAmount);
                    double dist = Math.Sqrt(speeds);

                    // How much to accelerate the current animation speed towards the animation speed.
                    Speed += (AnimateSpeed - Speed) * AnimateAcceleration;

                    // If the target is already reached, dist is 0 and this divides by zero;
                    // distanceSquared below then decides whether to snap.
                    var speedFactor = Speed / dist;

                    // Each axis is pulled in proportion to its share of the gap, so all three
                    // arrive together; zoom is scaled back down after its earlier scale-up.
                    VelocityZ += (speedFactor * zoomAmount) / zoomToPositionRatio;
                    VelocityX += speedFactor * dx;
                    VelocityY += speedFactor * dy;

                    // If AnimateDampening is 1 then animation distance doesn't degrade as it approaches target.
                    VelocityX *= AnimateDampening;
                    VelocityY *= AnimateDampening;
                    VelocityZ *= AnimateDampening;

                    double distanceSquared = dx * dx + dy * dy + zoomAmount * zoomAmount;
                    // Compared against the squared distance, so AnimateMinimumSpeed of 1 snaps
                    // once the target is within 1 unit.
                    if (distanceSquared < AnimateMinimumSpeed)
                    {
                        VelocityX = 0;
                        VelocityY = 0;
                        VelocityZ = 0;
                        // Snapping sets the exact target, so no error remains from the stepwise
                        // approach.
                        PositionX = AnimatePositionX;
                        PositionY = AnimatePositionY;
                        Zoom = AnimateZoom;
                        isAnimating = false;
                    }
                    else
                    {
                        Zoom += VelocityZ;
                        PositionX += VelocityX;
                        PositionY += VelocityY;
                    }
                }

                // Fires an event the position has changed.
                this.OnPositionChanged(revertX, revertY, revertZoom);

                // Set the timer to process the next iteration.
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
            // Shares the tick lock, so disposal cannot run in the middle of a tick.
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

        private void OnPositionChanged(double revertX, double revertY, double revertZoom)
        {
            if (PositionChanged != null)
            {
                revertableEventArgs.Revert = false;
                PositionChanged(this, revertableEventArgs);

                if (revertableEventArgs.Revert)
                {
                    PositionX = revertX;
                    PositionY = revertY;
                    Zoom = revertZoom;
                }
            }
        }

        #region Touch Methods
        /// <summary>
        /// Process the down-click touch detection.
        /// </summary>
        /// <param name="touchPositionX">The horizontal touch position.</param>
        /// <param name="touchPositionY">The vertical touch position.</param>
        public void TouchDown(double touchPositionX, double touchPositionY)
        {
            // When touch goes down during any type of animation then ignore the call.
            if (isAnimating)
                return;

            // On the first touch, last equals current, so this contact adds no jump of velocity.
            if (!isTouchDown)
            {
                lastTouchPositionX = touchPositionX;
                lastTouchPositionY = touchPositionY;
            }
            currentTouchPositionX = touchPositionX;
            currentTouchPositionY = touchPositionY;
            isTouchDown = true;
            if (timer == null || !isTimerRunning)
            {
                // Inertia is only switched on here when the timer is not already running.
                isPositionChanging = true;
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

        /// <summary>
        /// Steers velocity toward the finger's movement per tick, changing it by at most
        /// TouchFriction; 0 leaves the velocity untouched.
        /// </summary>
        protected void CalculateTouch()
        {
            if (TouchFriction == 0)
                return;

            var dx = currentTouchPositionX - lastTouchPositionX;
            var dy = currentTouchPositionY - lastTouchPositionY;
            var fx = dx - VelocityX;
            var fy = dy - VelocityY;

            var speed = RootMeanSquare(fx, fy);

            var x = speed == 0 ? 0 : fx / speed;
            var y = speed == 0 ? 0 : fy / speed;

            // Consumes the touch movement, so a tick without new TouchDown calls sees dx and dy of
            // 0 and eases velocity toward 0.
            lastTouchPositionX = currentTouchPositionX;
            lastTouchPositionY = currentTouchPositionY;

            speed = Limit(speed, TouchFriction);
            VelocityX += speed * x;
            VelocityY += speed * y;
        }
        #endregion

        #region Inertia Methods
        /// <summary>
        /// Uses speed and direction from the previous tick. Constant drag is capped at the current
        /// speed so it cannot by itself reverse the motion.
        /// </summary>
        protected void CalculateDrag()
        {
            var cd = Limit(ConstantDrag, speed);
            var fd = speed * FirstOrderDrag;
            VelocityX -= speedX * (cd + fd);
            VelocityY -= speedY * (cd + fd);
        }

        protected void ApplyBounding()
        {
            // No pull-back while a finger is down, letting the user drag past the bounds; on
            // release the overshoot springs back.
            if (!isTouchDown)
            {
                if (PositionX > MaximumPositionX)
                {
                    double posDistance = PositionX - MaximumPositionX;
                    // Replaces, rather than adds to, the velocity, so any remaining fling is
                    // cancelled once past the edge.
                    VelocityX = -posDistance * elasticBoundingConstant;
                }
                if (PositionX < MinimumPositionX)
                {
                    double negDistance = PositionX - MinimumPositionX;
                    VelocityX = -negDistance * elasticBoundingConstant;
                }

                if (PositionY > MaximumPositionY)
                {
                    double posDistance = PositionY - MaximumPositionY;
                    VelocityY = -posDistance * elasticBoundingConstant;
                }
                if (PositionY < MinimumPositionY)
                {
                    double negDistance = PositionY - MinimumPositionY;
                    VelocityY = -negDistance * elasticBoundingConstant;
                }
            }
        }

        #endregion

        #endregion

        #region Static Methods
        /// <summary>
        /// Limits a stat to a maximum magnitude of limit while maintaining sign.
        /// </summary>
        /// <param name="value">The stat to limit.</param>
        /// <param name="limit">The maximum magnitude.</param>
        /// <returns>The new stat.</returns>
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


        /// <summary>
        ///  Limits a stat to be within a range while maintaining sign.
        /// </summary>
        /// <param name="value">The stat to limit.</param>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        /// <returns>The new stat.</returns>
        protected static double Limit(double value, double minimum, double maximum)
        {
            var magnitude = Math.Abs(value);

            // Magnitudes under minimum become 0; callers rely on this to come to rest.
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

        protected static double RootMeanSquare(double x, double y)
        {
            // Despite the name, this is the Euclidean length, with no mean taken.
            return (Math.Sqrt(x * x + y * y));
        }

        protected static double RootMeanSquare(double x, double y, double z)
        {
            return Math.Sqrt(x * x + y * y + z * z);
        }
        #endregion
    }
}
