/*
 * A mutable holder for a single object reference that can be shared between users.
 */
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers
{
    internal class ObjectTracker
    {
        public ObjectData Object { get; set; }
    }
}
