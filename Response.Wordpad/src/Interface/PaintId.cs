/*
 * Two small holders, each pairing a PaintStream with an integer position: one for an unresolved
 * broadcast index and one for an unresolved paint id. Both values are set once in the constructor
 * and are read-only from outside.
 */
using MILATOR.Response.Wordpad.Interface.Firmware;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Response.Wordpad.Interface
{
    internal class UnresolvedBroadcastIndex
    {
        public UnresolvedBroadcastIndex(PaintStream paint, int position)
        {
            Paint = paint;
            Position = position;
        }

        public PaintStream Paint { get; private set; }

        public int Position { get; private set; }
    }

    internal class UnresolvedPaintId
    {
        public UnresolvedPaintId(PaintStream paint, int position)
        {
            Paint = paint;
            Position = position;
        }

        public PaintStream Paint { get; private set; }

        public int Position { get; private set; }
    }
}
