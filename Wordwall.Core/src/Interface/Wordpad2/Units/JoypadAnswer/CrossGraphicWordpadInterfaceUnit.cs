/*
 * Creates a sprite holding the red cross image at (68,46) and exposes it through Cross for other
 * units to reference, as TickGraphicWordpadInterfacePage does with the tick.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer
{
    public class CrossGraphicWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference Cross { get; private set; }


        public CrossGraphicWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);

            Broadcast.AddCreateImage(Cross = base.Sprite(null), base.Palette(null), 68, 46, WordpadInterface.RedCross);
            Broadcast.DebugName = "crossGraphic";

            AddMainEntryCall(Broadcast);
        }
    }
}
