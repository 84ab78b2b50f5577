/*
 * Draws the name-entry header: a filled dark grey banner across the top with a centred localized
 * title on top of it, in one broadcast.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration
{
    using Response.Wordpad.Interface;
    using Response.Wordpad.Interface.Units;
    using Wordwall.Localization;

    public class NameEntryWordpadInterfaceUnit :
        WordpadInterfaceUnit
    {
        #region Constructors (1)

        public NameEntryWordpadInterfaceUnit()
        {
            this.CreateBroadcasts(1);

            // The banner is 160 by 11 and the title starts at y 1, so the title sits inside the
            // banner strip.
            this.Broadcast.AddCreateRectangle(this.Sprite("topbanner"), 0, 0, 160, 11, ColourEnum.DarkGrey, true);
            this.Broadcast.AddCreateText(this.Sprite("nametitle"), new WordpadString(Resources.WordpadHandsetNameEntry, ColourEnum.BrightWhite, FontSizeEnum.Small, 160), 0, 1, false, TextAlignEnum.Center);

            this.Broadcast.DebugName = "nameEntry";
            this.AddMainEntryCalls();
        }

        #endregion Constructors
    }
}
