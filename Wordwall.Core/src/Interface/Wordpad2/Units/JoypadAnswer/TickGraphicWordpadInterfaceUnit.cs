/*
 * Creates a sprite holding the green tick image at (68,46) and exposes it through Tick, which
 * TickGraphicWordpadInterfacePage passes to the blink animation.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer
{
    public class TickGraphicWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference Tick { get; private set; }


        public TickGraphicWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);

            Broadcast.AddCreateImage(Tick = base.Sprite(null), base.Palette(null), 68, 46, WordpadInterface.GreenTick);
            Broadcast.DebugName = "tickGraphic";

            AddMainEntryCall(Broadcast);
        }
    }
}
