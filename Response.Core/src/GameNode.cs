/*
 * Abstract base carrying a Player; only subclasses can construct it.
 */
namespace MILATOR.Response.Core
{
    public abstract class GameNode
    {
        public Player Player { get; set; }

        protected GameNode()
        {
        }
    }
}
