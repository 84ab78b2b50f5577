/*
 * Puts a WPF Dispatcher behind ISynchronizeInvoke. InvokeRequired asks whether the calling thread
 * owns the dispatcher. Invoke runs the delegate at once on that thread, or otherwise blocks on
 * dispatcher.Invoke. BeginInvoke queues the delegate at Normal priority and returns a
 * DispatcherAsyncResult that EndInvoke later waits on. A null argument array is replaced by an
 * empty one before it reaches the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace MILATOR.Wordwall.View.Play
{
    /// <summary>
    /// Lets code written for Windows Forms synchronization (ISynchronizeInvoke, e.g. a timer's
    /// SynchronizingObject) run its callbacks on a WPF dispatcher.
    /// </summary>
    public class DispatcherWinFormsCompatAdapter : ISynchronizeInvoke
    {
        private readonly Dispatcher dispatcher;

        public DispatcherWinFormsCompatAdapter(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public bool InvokeRequired
        {
            get { return !dispatcher.CheckAccess(); }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            return new DispatcherAsyncResult(dispatcher.BeginInvoke(method, DispatcherPriority.Normal, args ?? new object[0]));
        }

        public object EndInvoke(IAsyncResult result)
        {
            // Only results from this adapter's BeginInvoke pass this cast; Wait blocks until the
            // queued delegate has run.
            DispatcherOperation operation = ((DispatcherAsyncResult)result).Operation;
            operation.Wait();
            return operation.Result;
        }

        public object Invoke(Delegate method, object[] args)
        {
            if (!InvokeRequired)
                return method.DynamicInvoke(args);
            return dispatcher.Invoke(method, DispatcherPriority.Normal, args ?? new object[0]);
        }

        /// <summary>
        /// A dispatcher operation seen as an IAsyncResult.
        /// </summary>
        private class DispatcherAsyncResult : IAsyncResult
        {
            private readonly ManualResetEvent completed = new ManualResetEvent(false);

            public DispatcherAsyncResult(DispatcherOperation operation)
            {
                Operation = operation;
                operation.Completed += (s, e) => completed.Set();
                operation.Aborted += (s, e) => completed.Set();
                // Covers an operation that finished before the handlers were attached, whose wait
                // handle would otherwise never be set.
                if (operation.Status == DispatcherOperationStatus.Completed || operation.Status == DispatcherOperationStatus.Aborted)
                    completed.Set();
            }

            public DispatcherOperation Operation { get; private set; }

            public object AsyncState
            {
                get { return null; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return completed; }
            }

            public bool CompletedSynchronously
            {
                get { return false; }
            }

            public bool IsCompleted
            {
                get { return Operation.Status == DispatcherOperationStatus.Completed || Operation.Status == DispatcherOperationStatus.Aborted; }
            }
        }
    }
}
