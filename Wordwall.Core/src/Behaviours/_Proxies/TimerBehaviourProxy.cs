/*
 * Wraps a timer behaviour so that it acts only while a predicate holds, and checks the predicate
 * again on every call. While the predicate is false, commands and the pause setter are ignored,
 * flags read false, Ticks reads 0, and ActionOnPageChange throws.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Proxies;
using MILATOR.Wordwall.Core.Behaviours.Timer;

namespace MILATOR.Wordwall.Core.Behaviours._Proxies
{
    internal class TimerBehaviourProxy : BehaviourProxy, ITimerBehaviour
    {
        private readonly Func<bool> activePredicate;
        /// <summary>
        /// Kept as an ITimerBehaviour because the base class exposes the wrapped object only as an
        /// IBehaviour.
        /// </summary>
        private readonly ITimerBehaviour behaviour;

        public TimerBehaviourProxy(ITimerBehaviour behaviour, Func<bool> activePredicateIn) : base(behaviour)
        {
            activePredicate = activePredicateIn;
            this.behaviour = behaviour;
        }
        
        public void Start()
        {
            if (activePredicate.Invoke()) behaviour.Start();
        }

        public void Stop()
        {
            if (activePredicate.Invoke()) behaviour.Stop();
        }

        public void Restart()
        {
            if (activePredicate.Invoke()) behaviour.Restart();
        }

        public bool IsExpired 
        { 
            // The predicate is evaluated first, so the wrapped timer is not touched while
            // inactive.
            get { return activePredicate.Invoke() && behaviour.IsExpired; } 
        }

        public bool IsPaused
        {
            set { if (activePredicate.Invoke()) behaviour.IsPaused = value; }
        }

        public bool IsCountUp
        {
            get { return activePredicate.Invoke() && behaviour.IsCountUp; }
        }

        public bool IsCountDown
        {
            get { return activePredicate.Invoke() && behaviour.IsCountDown; }
        }

        public int Ticks
        {
            get { return activePredicate.Invoke() ? behaviour.Ticks : 0;  }
        }

        public bool IsRunning
        {
            get { return activePredicate.Invoke() && behaviour.IsRunning; }
        }

        public TimerOnPageChangeEnum ActionOnPageChange
        {
            // Throws InvalidOperationException while inactive instead of returning a default
            // value.
            get { if (!activePredicate.Invoke()) throw new InvalidOperationException();  return behaviour.ActionOnPageChange; }
        }
        
        public void OnPageChange()
        {
            if (activePredicate.Invoke()) behaviour.OnPageChange();
        }
    }
}
