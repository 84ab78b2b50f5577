/*
 * Event arguments whose Revert flag handlers set to undo a move.
 */
using System;

namespace MILATOR.Wordwall.Core.Physics
{
    public class RevertableEventArgs : EventArgs
    {
        public bool Revert { get; set; }

        public RevertableEventArgs()
        {
        }
    }
}
