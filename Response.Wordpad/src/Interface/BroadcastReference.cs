using System.Collections.Generic;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Response.Wordpad.Interface
{
    /// <summary>
    /// Places one or more broadcast streams of equal packet count in the receiver's broadcast
    /// memory. The streams of a reference sit back to back from BroadcastIndex, and those
    /// referenced by paint id take consecutive paint ids from PaintId, so one entry in a page's
    /// core paint loads them all.
    /// </summary>
    public class BroadcastReference
    {
        private readonly List<PaintStream> paints = new List<PaintStream>();

        public BroadcastReference(PaintStream paint, WordpadInterfaceUnit parent)
        {
            paints.Add(paint);
            ParentUnit = parent;
        }

        public WordpadInterfaceUnit ParentUnit { get; private set; }

        public ushort BroadcastIndex { get; set; }

        public PaintStream.PaintEnum PaintId { get; set; }

        /// <summary>
        /// The packet count of each stream of the reference.
        /// </summary>
        public byte PacketCount
        {
            get { return (byte)paints[0].GetBroadcastPacketCount(); }
        }

        public int TotalPacketCount
        {
            get { return paints[0].GetBroadcastPacketCount() * paints.Count; }
        }

        public int ReferencedPaintCount
        {
            get { return paints.FindAll(p => p.IsReferencedByPaintId).Count; }
        }

        /// <summary>
        /// A reference is an entry point when a core paint loads one of its streams into a paint
        /// slot; the others, such as list items, are reached by broadcast index alone.
        /// </summary>
        public bool IsEntryPoint()
        {
            return ReferencedPaintCount > 0;
        }

        /// <summary>
        /// Takes over the streams of an equivalent reference, which then needs no place of its own.
        /// Streams referenced by paint id are kept ahead of the others, so the ones a core paint
        /// loads lie back to back from BroadcastIndex.
        /// </summary>
        public void Add(BroadcastReference reference)
        {
            foreach (PaintStream paint in reference.paints)
            {
                if (paint.IsReferencedByPaintId)
                {
                    paints.Insert(ReferencedPaintCount, paint);
                }
                else
                {
                    paints.Add(paint);
                }
            }
        }

        /// <summary>
        /// Gives the streams referenced by paint id consecutive ids from PaintId. Returns how many
        /// ids were used.
        /// </summary>
        public int AssignPaintIds()
        {
            PaintStream.PaintEnum id = PaintId;
            foreach (PaintStream paint in paints)
            {
                if (paint.IsReferencedByPaintId)
                {
                    paint.ResolvedPaintId = id++;
                }
            }
            return ReferencedPaintCount;
        }

        public void ResolvePaintIds()
        {
            foreach (PaintStream paint in paints)
            {
                paint.ResolvePaintIds();
            }
        }

        public void ResolveResourceIds()
        {
            foreach (PaintStream paint in paints)
            {
                paint.ResolveResourceIds();
            }
        }

        /// <summary>
        /// Replaces the only stream, as when a page's package paint is filled in.
        /// </summary>
        public void ReplacePaint(PaintStream paint)
        {
            paints.Clear();
            paints.Add(paint);
        }

        /// <summary>
        /// Gives each stream its broadcast index: BroadcastIndex for the first, each further one
        /// PacketCount higher.
        /// </summary>
        public void AssignBroadcastIndex()
        {
            int index = BroadcastIndex;
            foreach (PaintStream paint in paints)
            {
                paint.ResolvedBroadcastIndex = (ushort)index;
                index += PacketCount;
            }
        }

        public void ResolveProgressBar(int broadcastCount, int fontCount)
        {
            foreach (PaintStream paint in paints)
            {
                paint.ResolveProgressBar(broadcastCount, fontCount);
            }
        }

        public void ResolveBroadcastIndex()
        {
            foreach (PaintStream paint in paints)
            {
                paint.ResolveBroadcastIndices();
            }
        }

        /// <summary>
        /// The broadcast packets of every stream, in broadcast index order.
        /// </summary>
        public IEnumerable<DataPacket> CompilePacketList()
        {
            List<DataPacket> packets = new List<DataPacket>();
            foreach (PaintStream paint in paints)
            {
                for (int i = 0; i < PacketCount; i++)
                {
                    packets.Add(paint.ConstructBroadcastPacket(paint.ResolvedBroadcastIndex.Value, i));
                }
            }
            return packets;
        }
    }
}
