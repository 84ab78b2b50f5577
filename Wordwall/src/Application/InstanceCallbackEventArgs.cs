using System;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// The command line of a second start, handed to the running instance.
    /// </summary>
    public class InstanceCallbackEventArgs : EventArgs
    {
        public InstanceCallbackEventArgs(string[] args)
        {
            Args = args;
        }

        /// <summary>
        /// The second process's command line, the executable first (as Environment.GetCommandLineArgs gives it).
        /// </summary>
        public string[] Args { get; private set; }
    }
}
