/*
 * Drives animation with a System.Timers.Timer that fires once per Start, 10 ms later. Each tick
 * walks Objects under a lock and lets the subclass step every object that is off target and not
 * being dragged. It raises InvalidationRequired when isInvalidationRequired is set, then restarts
 * the timer. Start must be called first with the synchronizing object. Stop and Dispose detach and
 * dispose the timer, and timerLock makes them wait for a tick that is in progress.
 */
namespace MILATOR.Wordwall.View.Play.Physics
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Timers;

    using MILATOR.Wordwall.View.Play.Controls;

    public abstract class TileEngine : IDisposable
    {
        /// <summary>
        /// Shared by ProcessTimer and Dispose so the timer cannot be disposed halfway through a
        /// tick.
        /// </summary>
        private readonly object timerLock = new object();

        protected bool isInvalidationRequired;

        private bool debugToggle = true;

        private ElapsedEventHandler timerTick;

        private Timer timer;

        /// <summary>
        /// Invoked directly from the tick, so a handler should be attached before any object goes
        /// off target.
        /// </summary>
        public EventHandler InvalidationRequired;

        protected TileEngine()
        {
            Objects = new List<ObjectControl>();
        }

        public List<ObjectControl> Objects { get; set; }

        public void Start(ISynchronizeInvoke syncObject)
        {
            if (timer == null)
            {
                this.timerTick = this.ProcessTimer;
                this.timer = new Timer();
                this.timer.Elapsed += this.timerTick;
                // Elapsed is marshalled through this object, so animation runs on its thread.
                this.timer.SynchronizingObject = syncObject;
                this.timer.Interval = 10;
                // With AutoReset false ticks cannot overlap, and the next one starts 10 ms after
                // the work ends.
                this.timer.AutoReset = false;
            }

            this.timer.Start();
        }

        public void Stop()
        {
            this.Dispose();
        }

        private void ProcessTimer(object source, ElapsedEventArgs e)
        {
            // used to ensure that we don't allow the timer to be stopped until we have finished our work
            lock (this.timerLock)
            {
                // Dispose may have run while this tick waited for the lock, and returning keeps
                // Start from building a new timer.
                if (this.timer == null)
                {
                    return;
                }

                var animationRequired = false;
                // Code that changes the list must lock the same list to avoid changing it
                // mid-iteration.
                lock (this.Objects)
                {
                    foreach (var obj in this.Objects)
                    {
                        if (this.IsAnimationNeeded(obj))
                        {
                            this.ProcessAnimation(obj);
                            animationRequired = true;
                        }
                    }
                }

                if (!animationRequired)
                {
                    if (this.debugToggle)
                    {
                        this.debugToggle = false;
                    }
                }
                else
                {
                    this.debugToggle = true;
                }

                if (this.isInvalidationRequired)
                {
                    this.InvalidationRequired(this, EventArgs.Empty);
                }

                // The timer already exists here, so the null sync object is ignored and the
                // original one stays.
                this.Start(null);
            }
        }

        /// <summary>
        /// Returns true only when the subclass should step the object. Any object off target and
        /// not dragged requests invalidation, and JumpToTarget snaps it and calls Initialize
        /// instead of stepping it.
        /// </summary>
        private bool IsAnimationNeeded(ObjectControl obj)
        {
            if (obj.IsOnTarget)
            {
                obj.JumpToTarget = false;
                return false;
            }

            if ((obj is TileControl) && ((TileControl)obj).IsDragging)
            {
                return false;
            }

            this.isInvalidationRequired = true;
            if (obj.JumpToTarget)
            {
                obj.JumpToTarget = false;
                obj.CurrentPosition = obj.TargetPosition;
                obj.Initialize();
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Turns off the physics engine's animation
        /// </summary>
        public void Dispose()
        {
            // used to ensure that we don't allow the timer to be stopped until we have finished our work
            lock (this.timerLock)
            {
                if (this.timer != null)
                {
                    // Delegate equality matches the stored timerTick, so this removes the handler
                    // added in Start.
                    this.timer.Elapsed -= this.ProcessTimer;
                    this.timer.Stop();
                    this.timer.Dispose();
                    this.timer = null;
                }
            }
        }

        protected abstract void ProcessAnimation(ObjectControl obj);
    }
}
