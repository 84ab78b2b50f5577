/*
 * Internal thread event delegate plus three worker modes, numbered 0 to 2.
 */
namespace MILATOR.Wordwall.Core.Threading
{
    internal delegate void ThreadEventHandler(object sender, ThreadEventArgs e);

    internal enum ThreadEnum
    {
        SingleWorker,
        SingleWorkerSTA,
        MultipleWorker,
    }
}
