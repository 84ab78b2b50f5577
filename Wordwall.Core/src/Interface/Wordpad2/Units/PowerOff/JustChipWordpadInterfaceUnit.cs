/*
 * Builds only the 24 by 24 black chip at (68, 52) with empty white huge text, and adds no caption.
 * ChipArea and ChipText are left for other streams to fill in.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff
{
    public class JustChipWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference ChipArea { get; private set; }
        public ResourceReference ChipText { get; private set; }
        public JustChipWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);
            Broadcast.AddCreateRectangle(ChipArea = Sprite(), 68, 52, 24, 24, ColourEnum.Black, true);
            Broadcast.AddCreateText(ChipText = Sprite(), new WordpadString(string.Empty, ColourEnum.White, Response.Wordpad.Interface.FontSizeEnum.Huge, 160, 1), 79, 56, false, TextAlignEnum.Center);
            Broadcast.DebugName = "powerOffChip";
            AddMainEntryCall(Broadcast);
        }
    }
}
