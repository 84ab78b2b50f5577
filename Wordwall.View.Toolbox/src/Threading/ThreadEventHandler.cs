/*
 * Lists four threading modes and declares the handler signature taking a sender and
 * ThreadEventArgs.
 */
using System.Windows.Threading;

namespace MILATOR.Wordwall.View.Toolbox.Threading
{
    public enum ThreadEnum
    {
        SingleWorker,
        SingleWorkerSTA,
        MultipleWorker,
        DispatchToMain
    }

    public delegate void ThreadEventHandler(object sender, ThreadEventArgs e);

}
