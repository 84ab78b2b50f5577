/*
 * Runs callbacks a set number of times on a dedicated thread, sleeping before each run, and lets
 * pending runs be cancelled one manager at a time or in bulk. Managers register in a shared static
 * list; a bulk abort unprotects those at or below a protection level and bumps a global ticker,
 * and a run loop stops once it is unprotected and its ticker snapshot differs. PublicThreadManager
 * exposes the bulk abort outside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Threading
{
    /// <summary>
    /// Passed to each Execute call, carrying the zero-based repeat index and the manager's Object.
    /// </summary>
    class ThreadEventArgs : EventArgs
    {
        public ThreadEventArgs(int index = 0, object obj = null)
        {
            Index = index;
            Object = obj;
        }

        public int Index { get; private set; }

        public object Object { get; private set; }
    }
    
    internal class ThreadManager
    {
        /// <summary>
        /// Incremented on every bulk abort; each manager compares it with its own snapshot in
        /// localAbortedTicker.
        /// </summary>
        private static int globalAbortedTicker;
        private static List<ThreadManager> globalThreadManagers = new List<ThreadManager>();
        private int localAbortedTicker;
        private bool isProtected;
        private ThreadProtectionEnum protection;

        private readonly int delay;
        private readonly int repeats;

        public ThreadManager(int delay = 0, int repeats = 1, ThreadProtectionEnum protection = ThreadProtectionEnum.Page)
        {
            this.localAbortedTicker = globalAbortedTicker;
            this.delay = delay;
            this.repeats = repeats;
            this.protection = protection;
            isProtected = true;
            lock (globalThreadManagers)
            {
                globalThreadManagers.Add(this);    
            }
        }
        
        public ThreadEventHandler Execute;
        public EventHandler Completed;

        public bool IsStarted { get; private set; }

        public bool IsAborted
        {
            // Both conditions are needed: a ticker change leaves a still-protected manager
            // running, and losing protection does nothing until the tickers differ.
            get { return globalAbortedTicker != this.localAbortedTicker && !isProtected; }
        }

        public static void AbortThreads(ThreadProtectionEnum abortAtProtection)
        {
            lock (globalThreadManagers)
            {
                foreach (var threadManager in globalThreadManagers)
                {
                    // Compares enum order, so every manager whose level is the given one or lower
                    // loses protection.
                    if (threadManager.protection <= abortAtProtection)
                    {
                        threadManager.isProtected=false;
                    }
                }
            }
            globalAbortedTicker++;
        }

        public void Start()
        {
            if (this.Execute == null && this.Completed == null)
            {
                throw new InvalidOperationException("callback method was not added");
            }

            this.IsStarted = true;

            var thread = new Thread(this.DoSeries);
            // Re-snapshots the ticker so aborts issued before this start do not cancel the new
            // run.
            localAbortedTicker = globalAbortedTicker;
            thread.Name = "TM:" + GetHashCode();
            thread.Start();
        }

        public object Object { get; set; }

        public void Stop()
        {
            // Drops protection and makes the snapshot differ from the global ticker, so the loop
            // stops at its next check; a callback already running finishes first.
            isProtected = false;
            localAbortedTicker--;
        }

        private void DoSeries()
        {
            int x;
            for (x = 0; x < repeats; x++)
            {
                if (this.delay > 0)
                {
                    Thread.Sleep(this.delay);
                }

                // Checked after the delay and before each callback, so a stop during the sleep
                // skips that run.
                if (this.IsAborted)
                {
                    break;
                }

                if (this.Execute != null)
                {
                    this.Execute(this, new ThreadEventArgs(x,Object));
                }
            }

            // Completed still fires after an abort, with a null sender; the manager then leaves
            // the shared list either way.
            if (this.Completed != null)
            {
                this.Completed(null, EventArgs.Empty);
                lock(globalThreadManagers) {
                    globalThreadManagers.Remove(this);
                }
            }
            else {
                lock(globalThreadManagers) {
                    globalThreadManagers.Remove(this);
                }
            }
        }
    }

    public static class PublicThreadManager
    {
        public static void AbortThreads(ThreadProtectionEnum abortAtProtection)
        {
            ThreadManager.AbortThreads(abortAtProtection);
        }
    }
}
