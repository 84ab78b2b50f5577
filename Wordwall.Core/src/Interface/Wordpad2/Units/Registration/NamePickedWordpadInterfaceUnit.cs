/*
 * Lays out forename and surname fields in a single broadcast. Each has a grey medium label and,
 * below it, an empty white huge value, all 130 wide and left-aligned at x 2. The value references
 * are exposed so other streams can write the picked name into them.
 */
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration
{
    public class NamePickedWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        public ResourceReference ForenameText { get; set; }
        public ResourceReference ForenameLabel { get; set; }
        public ResourceReference SurnameText { get; set; }
        public ResourceReference SurnameLabel { get; set; }

        public NamePickedWordpadInterfaceUnit()
        {
            CreateBroadcasts(1);
            Broadcast.AddCreateText(ForenameLabel = Sprite(), new WordpadString(Resources.ClassForename, ColourEnum.Grey, FontSizeEnum.Medium, 130, 1), 2, 23, false, TextAlignEnum.Left);
            // Each value sits 16 pixels below its label (23 to 39, 69 to 85), and the surname pair
            // is 46 pixels below the forename pair.
            Broadcast.AddCreateText(ForenameText = Sprite(), new WordpadString(string.Empty, ColourEnum.White, FontSizeEnum.Huge, 130, 1), 2, 39, false, TextAlignEnum.Left);
            Broadcast.AddCreateText(SurnameLabel = Sprite(), new WordpadString(Resources.ClassSurname, ColourEnum.Grey, FontSizeEnum.Medium, 130, 1), 2, 69, false, TextAlignEnum.Left);
            Broadcast.AddCreateText(SurnameText = Sprite(), new WordpadString(string.Empty, ColourEnum.White, FontSizeEnum.Huge, 130, 1), 2, 85, false, TextAlignEnum.Left);
            Broadcast.DebugName = "pickName";
            AddMainEntryCall(Broadcast);
        }
    }
}
