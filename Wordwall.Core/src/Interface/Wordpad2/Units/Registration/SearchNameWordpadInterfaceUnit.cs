/*
 * Builds a search screen with a prompt, a bordered textbox and a text-mode indicator in the main
 * broadcast, plus a second broadcast that returns all textbox input and updates. Pressing Right
 * runs the second broadcast. The search mode and identity format choose the textbox's default
 * input mode, which becomes the extended lower-case mode when extended characters are allowed.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Registration
{
    using System;
    using Response.Wordpad.Interface;
    using Response.Wordpad.Interface.Font;
    using Response.Wordpad.Interface.Pages.Registration;
    using Response.Wordpad.Interface.Units;
    using Wordwall.Localization;

    public class SearchNameWordpadInterfaceUnit :
        WordpadInterfaceUnit
    {
        #region Properties (1)

        public ResourceReference Example { get; private set; }

        #endregion Properties

        #region Constructors (1)

        public SearchNameWordpadInterfaceUnit(SearchModeEnum pickMode, bool areIdentityIdsNumeric)
        {
            // Two broadcasts: index 0 draws the screen, index 1 submits the input when Right is
            // pressed.
            this.CreateBroadcasts(2);

            PaintStream.TextboxDefaultEnum textboxType;

            // Search by ID defaults to Number only when identity IDs are numeric; every other
            // accepted case defaults to LowerCase.
            switch (pickMode)
            {
                case SearchModeEnum.SearchById:
                    textboxType = areIdentityIdsNumeric ? PaintStream.TextboxDefaultEnum.Number : PaintStream.TextboxDefaultEnum.LowerCase;
                    break;

                case SearchModeEnum.SearchByName:
                    textboxType = PaintStream.TextboxDefaultEnum.LowerCase;
                    break;

                default:
                    // Any search mode other than the two handled here throws while the unit is
                    // being built.
                    throw new NotImplementedException();
            }

            // Only lower-case defaults are upgraded, so a numeric ID textbox keeps Number even
            // when extended characters are allowed.
            if (FontHelper.IsExtendedAllowed && textboxType == PaintStream.TextboxDefaultEnum.LowerCase)
            {
                textboxType = PaintStream.TextboxDefaultEnum.LowerCaseExtended;
            }

            this.Broadcast.AddCreateText(this.Sprite("searchtext"), new WordpadString(Resources.WordpadHandsetSearchPrompt, ColourEnum.DarkGrey, FontSizeEnum.Medium, 160),
                x: 10,
                y: 36,
                align: TextAlignEnum.Left);

            this.Broadcast.AddCreateRectangle(this.Sprite("pickrect"), 8, 50, 144, 20, ColourEnum.DarkGrey, false);
            // The textbox is inset 2 pixels inside the 144 by 20 rectangle at 8, 50, giving 140 by
            // 16 of room.
            this.Broadcast.AddCreateTextbox(this.Textbox("picknametextbox"), FontSizeEnum.Large, 10, 52, 140, 50, allowNumber: true, allowText: true,
                allowExtended: FontHelper.IsExtendedAllowed, defaultMode: textboxType);
            // Allocates the textbox cursor resource without keeping a reference to it.
            this.Cursor();
            this.Broadcast.AddCreateTextMode(this.Sprite("textmode"), 135, 41);

            // Binds Right to the second broadcast so input is only returned when the user presses
            // it.
            this.Broadcast.AddKeyAction(KeyEnum.Right, this.Broadcasts[1], true);

            this.Broadcast.DebugName = "searchName";

            this.Broadcasts[1].AddTextboxReturnAll();
            this.Broadcasts[1].AddUpdateAll();

            // Only the main broadcast is registered as an entry; the second is reached through the
            // Right key action.
            this.AddMainEntryCall(this.Broadcast);
        }

        #endregion Constructors
    }
}
