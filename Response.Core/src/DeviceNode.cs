/*
 * Abstract base pairing an integer ID with a Player; only subclasses construct it.
 */
namespace MILATOR.Response.Core
{
    public abstract class DeviceNode
    {
        protected DeviceNode()
        {
        }

        public int ID { get; set; }

        public Player Player { get; set; }
    }
}
