/*
 * Holders for values still waiting to be resolved. UnresolvedProgressBar keeps only a position.
 * UnresolvedResourceId pairs a ResourceReference with a position and an UpperNybble flag, which
 * defaults to false. Every value is fixed at construction.
 */
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Response.Wordpad.Interface
{
    internal class UnresolvedProgressBar
    {
        public UnresolvedProgressBar(int position)
        {
            Position = position;
        }

        public int Position { get; private set; }
    }

    internal class UnresolvedResourceId
    {
        public UnresolvedResourceId(ResourceReference resource, int position, bool upperNybble = false)
        {
            Resource = resource;
            Position = position;
            UpperNybble = upperNybble;
        }

        public ResourceReference Resource { get; private set; }

        public int Position { get; private set; }

        public bool UpperNybble { get; private set; }
    }
}
