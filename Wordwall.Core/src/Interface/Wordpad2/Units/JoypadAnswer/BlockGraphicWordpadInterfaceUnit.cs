/*
 * Creates a sprite holding the red block image at (68,46) and exposes it through Block for other
 * units to reference, as TickGraphicWordpadInterfacePage does with the tick.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer
{
    public class BlockGraphicWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference Block { get; private set; }


        public BlockGraphicWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);

            Broadcast.AddCreateImage(Block = base.Sprite(null), base.Palette(null), 68, 46, WordpadInterface.RedBlock);
            Broadcast.DebugName = "blockGraphic";

            AddMainEntryCall(Broadcast);
        }
    }
}
