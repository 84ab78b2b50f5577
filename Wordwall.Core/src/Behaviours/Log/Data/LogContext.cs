using System;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
    /// <summary>
    /// Names the object a group of log entries belongs to, tied by Index.
    /// </summary>
    public class LogContext
    {
        /// <summary>
        /// The context index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The context name: for example, if it were a hotspot, its title.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The object carrying with it any other properties the log requires from the context.
        /// </summary>
        public ObjectData Object { get; set; }
    }
}
