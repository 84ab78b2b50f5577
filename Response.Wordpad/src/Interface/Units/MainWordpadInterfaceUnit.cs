using System.Collections.Generic;
using MILATOR.Response.Wordpad.Interface.Font;

namespace MILATOR.Response.Wordpad.Interface.Units
{
    /// <summary>
    /// The entry stream that calls each unit's main entry streams in turn.
    /// </summary>
    public class MainWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private List<PaintStream> Calls = new List<PaintStream>();

        public MainWordpadInterfaceUnit(bool isTapMapRequired, string debugName = null)
        {
            CreateBroadcasts(1);
            Broadcasts[0].DebugName = debugName;

            if (isTapMapRequired)
                Broadcast.AddTextboxTapMap(FontHelper.TapMapData);
        }

        public void AddCall(PaintStream paint)
        {
            Calls.Add(paint);
        }

        /// <summary>
        /// Call once, after every unit has added its calls. The PaintMax call ends the list, so calls
        /// added later would come after the terminator.
        /// </summary>
        public void CompileCalls()
        {
            // not great to carry on appending to the broadcast, but it is unmodified
            // except for this, and setting a null terminator

            var stream = Broadcasts[0];

            foreach (var call in Calls)
                stream.AddCall(call);

            stream.AddCall(PaintStream.PaintEnum.PaintMax);
        }
    }
}
