/*
 * Builds the largest chip: a filled black 32 by 32 square at (64, 48), centred on (80, 64). It has
 * empty white large text for a chip value and a blinking small caption from
 * WordpadHandsetBuzzFirst. The entry call is the unit's single broadcast.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Buzzer
{
    public class BigChipWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        /// <summary>
        /// ChipArea and ChipText are exposed so other paint streams can change the square and its
        /// text after they are created.
        /// </summary>
        public ResourceReference ChipArea { get; private set; }
        public ResourceReference ChipText { get; private set; }
        public ResourceReference Message { get; private set; }
        public BigChipWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);
            Broadcast.AddCreateRectangle(ChipArea = Sprite(), 64, 48, 32, 32, ColourEnum.Black, true);
            Broadcast.AddCreateText(ChipText = Sprite(), new WordpadString(string.Empty, ColourEnum.White, FontSizeEnum.Large, 160, 1), 77, 54, false, TextAlignEnum.Center);
            Broadcast.AddCreateText(Message = Sprite(), new WordpadString(Resources.WordpadHandsetBuzzFirst, ColourEnum.White, FontSizeEnum.Small, 160, 1), 77, 90, false, TextAlignEnum.Center);
            // Only the caption blinks; the square and the chip text stay still.
            Broadcast.AddMotionRegularBlink(Message, 2);
            Broadcast.DebugName = "powerOffChip";
            AddMainEntryCall(Broadcast);
        }
    }
}
