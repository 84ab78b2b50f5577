/*
 * Builds the smallest chip: a filled black 20 by 20 square at (70, 54), centred on (80, 64) like
 * the other chip sizes. It has empty white medium text and a grey caption from
 * WordpadHandsetBuzzMiss.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Buzzer
{
    public class SmallChipWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference ChipArea { get; private set; }
        public ResourceReference ChipText { get; private set; }
        public SmallChipWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);
            Broadcast.AddCreateRectangle(ChipArea = Sprite(), 70, 54, 20, 20, ColourEnum.Black, true);
            Broadcast.AddCreateText(ChipText = Sprite(), new WordpadString(string.Empty, ColourEnum.White, FontSizeEnum.Medium, 160, 1), 79, 58, false, TextAlignEnum.Center);
            // The caption is not stored in a property, unlike ChipArea and ChipText.
            Broadcast.AddCreateText(Sprite(), new WordpadString(Resources.WordpadHandsetBuzzMiss, ColourEnum.Grey, FontSizeEnum.Small, 160, 1), 77, 90, false, TextAlignEnum.Center);
            AddMainEntryCall(Broadcast);
        }
    }
}
