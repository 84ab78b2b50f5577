/*
 * Builds a mid-sized chip: a filled black 24 by 24 square at (68, 52), centred on (80, 64) like
 * the other chip units. It has empty white huge text and a grey small caption from
 * WordpadHandsetBuzzReady.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Buzzer
{
    public class NormalChipWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference ChipArea { get; private set; }
        public ResourceReference ChipText { get; private set; }
        public NormalChipWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);
            Broadcast.AddCreateRectangle(ChipArea = Sprite(), 68, 52, 24, 24, ColourEnum.Black, true);
            Broadcast.AddCreateText(ChipText = Sprite(), new WordpadString(string.Empty, ColourEnum.White, FontSizeEnum.Huge, 160, 1), 79, 56, false, TextAlignEnum.Center);
            // No reference to this caption is kept, so it cannot be changed after it is created.
            Broadcast.AddCreateText(Sprite(), new WordpadString(Resources.WordpadHandsetBuzzReady, ColourEnum.Grey, FontSizeEnum.Small, 160, 1), 77, 90, false, TextAlignEnum.Center);
            AddMainEntryCall(Broadcast);
        }
    }
}
