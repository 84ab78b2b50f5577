namespace MILATOR.Wordwall.View.Toolbox.Threading
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using MILATOR.Wordwall.Toolbox.Threading;

    public class ThreadEventArgs : EventArgs
    {
        public ThreadEventArgs(int index = 0, Object obj = null)
        {
            this.Index = index;
            this.Object = obj;
        }

        public int Index { get; private set; }
        public Object Object { get; private set; }
    }

    public class ThreadManager
    {
        private static int globalThreadsAbortedTicker = 0;
        private static List<ThreadManager> globalThreadManagers = new List<ThreadManager>();
        private int localAbortedTicker;

        private MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum protection;
        private bool isProtected;

        private ThreadEnum threadMode;
        private int delay;
        private int repeats;

        public ThreadEventHandler Execute;
        public EventHandler Completed;

        public static void DispatchToMain(Action method, DispatcherPriority priorityLevel = DispatcherPriority.Normal)
        {
            if (Application.Current == null)
            {
                return;
            }

            if (Thread.CurrentThread == Application.Current.Dispatcher.Thread)
            {
                method();
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(priorityLevel, method);
        }

        public static void DispatchToMainAndWait(Action method)
        {
            if (Application.Current == null)
            {
                return;
            }

            if (Thread.CurrentThread == Application.Current.Dispatcher.Thread)
            {
                method();
                return;
            }

            EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

            waitHandle.Reset();

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try
                    {
                        method();
                    }
                    finally
                    {
                        waitHandle.Set();
                    }
                }));

            waitHandle.WaitOne();
        }

        public ThreadManager(ThreadEnum threadMode = ThreadEnum.SingleWorker, int delay = 0, int repeats = 1, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum protection = MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page)
        {
            isProtected = true;

            localAbortedTicker = globalThreadsAbortedTicker;

            this.threadMode = threadMode;
            this.delay = delay;
            this.repeats = repeats;

            this.protection = protection;

            lock (globalThreadManagers)
            {
                globalThreadManagers.Add(this);
            }
        }

        public bool IsAborted
        {
            get
            {
                return globalThreadsAbortedTicker != localAbortedTicker && !isProtected;
            }
        }

        public static void AbortThreads(MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum abortAtProtection)
        {
            lock (globalThreadManagers)
            {
                foreach (ThreadManager t in globalThreadManagers)
                {
                    if (t.protection <= abortAtProtection)
                    {
                        t.Stop();
                        t.isProtected = false;
                    }
                }
            }

            globalThreadsAbortedTicker++;
        }

        public void Stop()
        {
            isProtected = false;
            localAbortedTicker--;
        }

        public void Start(ThreadPriority priority = ThreadPriority.Normal)
        {
            if (Execute == null && Completed == null)
            {
                throw new System.InvalidOperationException("callback method was not added");
            }

            Thread thread = new Thread(new ThreadStart(() => { DoSeries(); }));
            if (threadMode == ThreadEnum.SingleWorkerSTA)
            {
                thread.SetApartmentState(ApartmentState.STA);
            }

            thread.Priority = priority;
            thread.Name = "TM:" + base.GetHashCode();
            thread.Start();
        }

        public int Index { get; set; }

        private void DoSeries()
        {
            Index = 0;
            while (Index < repeats)
            {
                if (delay > 0)
                {
                    Thread.Sleep(delay);
                }

                // watch for cancel
                if (IsAborted)
                {
                    break;
                }

                DoExecute(Index);

                Index++;
            }

            if (Completed != null)
            {
                RaiseCompleted();
            }
            else
            {
                lock (globalThreadManagers)
                {
                    globalThreadManagers.Remove(this);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RaiseCompleted()
        {
            if (Completed != null)
            {
                if (Application.Current == null)
                {
                    lock (globalThreadManagers)
                    {
                        globalThreadManagers.Remove(this);
                    }
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Completed(this, EventArgs.Empty);

                        lock (globalThreadManagers)
                        {
                            globalThreadManagers.Remove(this);
                        }
                    }));
                }
            }
            else
            {
                lock (globalThreadManagers)
                {
                    globalThreadManagers.Remove(this);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DispatchExecute(int index)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    if (IsAborted)
                    {
                        return;
                    }

                    if (Execute != null)
                    {
                        Execute(this, new ThreadEventArgs(index, Object));
                    }
                }));
            }
        }

        private void DoExecute(int index)
        {
            switch (threadMode)
            {
                case ThreadEnum.DispatchToMain:
                    DispatchExecute(index);
                    break;

                case ThreadEnum.SingleWorkerSTA:
                case ThreadEnum.SingleWorker:
                    if (IsAborted)
                    {
                        // watch for cancel
                        return;
                    }

                    if (Execute != null)
                    {
                        Execute(this, new ThreadEventArgs(index, Object));
                    }
                    break;

                case ThreadEnum.MultipleWorker:
                    Thread t = new Thread(new ThreadStart(() =>
                    {
                        if (IsAborted)
                        {
                            // watch for cancel
                            return;
                        }

                        if (Execute != null)
                        {
                            Execute(this, new ThreadEventArgs(index, Object));
                        }
                    }));
                    t.Start();
                    break;

                default:
                    break;
            }
        }

        public ThreadEnum ThreadMode { get { return threadMode; } }

        public int Delay { get { return delay; } set { delay = value; } }

        public int Repeats { get { return repeats; } }

        public Object Object { get; set; }
    }
}
