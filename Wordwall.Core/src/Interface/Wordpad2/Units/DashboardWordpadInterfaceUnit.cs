/*
 * Builds the dashboard strip of a Wordpad screen: up to two labelled soft-key buttons, an optional
 * chip-number box and an optional title banner. Drawing commands go into the main broadcast, and
 * each visible key gets its own action broadcast. That action broadcast flashes the button and can
 * re-emit the key press. The number of broadcasts is fixed up front from the key statuses, so the
 * indexes used later depend on which keys are hidden. The first broadcast is set as the main entry
 * call once every element has been added.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
	public class DashboardWordpadInterfaceUnit : WordpadInterfaceUnit
	{
        /// <summary>
        /// Visible and Blanked both give a key with text and an action broadcast; only Hidden
        /// leaves those out.
        /// </summary>
        public enum KeyStatusEnum
        {
            Visible,
            Blanked,
            Hidden
        }

		public PaintStream LeftAction { get; private set; }

		public PaintStream RightAction { get; private set; }

		public ResourceReference LeftButton { get; private set; }

        public ResourceReference RightButton { get; private set; }

        public ResourceReference LeftText { get; private set; }

        public ResourceReference RightText { get; private set; }

        public ResourceReference ChipText { get; private set; }

        public ResourceReference ChipArea { get; private set; }

        public ResourceReference TopTitle { get; private set; }

        public ResourceReference TopBanner { get; private set; }

        /// <summary>
        /// Fitted label text kept for each key, used to centre it on its button.
        /// </summary>
        private WordpadString leftString;

        private WordpadString rightString;

        /// <summary>
        /// Left and right button labels may be empty: the button is then filled bright white and no
        /// key action is bound, though the action broadcast is still built.
        /// </summary>
        public DashboardWordpadInterfaceUnit(string leftButton, string rightButton, string topBanner, bool showChip, bool leftKeySend, bool rightKeySend, KeyStatusEnum leftKeyStatus, KeyStatusEnum rightKeyStatus)
        {
            // One main broadcast plus one per key that is not hidden, e.g. both keys visible gives
            // 3.
            int count = 1;
            if (leftKeyStatus != KeyStatusEnum.Hidden)
                count++;
            if (rightKeyStatus != KeyStatusEnum.Hidden)
                count++;
            CreateBroadcasts(count);

            if (leftKeyStatus != KeyStatusEnum.Hidden)
            {
                // Left button (with action) bitmaps
                leftString = new WordpadString(leftButton, ColourEnum.BrightWhite, FontSizeEnum.Medium, 60, 1, false);
                // A label that overruns 60 pixels at medium size is refitted in the small font,
                // which is drawn two pixels lower.
                if (leftString.IsOverrun)
                    leftString = new WordpadString(leftButton, ColourEnum.BrightWhite, FontSizeEnum.Small, 60, 1, false);

                LeftButton = Sprite("spleftbutton");
                LeftText = Sprite("splefttext");
                Broadcast.AddCreateRectangle(LeftButton, 0, 111, 64, 14, leftButton == string.Empty ? ColourEnum.BrightWhite : ColourEnum.Black, true);
                // Centres the label on the 64-wide left button, whose centre is x 32; a 40-pixel
                // label starts at x 12.
                Broadcast.AddCreateText(LeftText, leftString, 32 - (leftString.Width / 2), leftString.FontSize == FontSizeEnum.Small ? 114 : 112, false, TextAlignEnum.Left);

                // Left button (with action) broadcast action
                if (leftButton != string.Empty)
                    Broadcast.AddKeyAction(KeyEnum.LeftSpecial, Broadcasts[1], false);
                // When the left key is shown, its action always sits at index 1.
                LeftAction = Broadcasts[1];
                // The action highlights the button, updates both sprites, then sets the normal
                // colours back so the button shows as a short flash.
                Broadcasts[1].AddChangeColour(LeftText, ColourEnum.Yellow);
                Broadcasts[1].AddChangeColour(LeftButton, ColourEnum.DarkBlue);
                Broadcasts[1].AddUpdate(LeftButton);
                Broadcasts[1].AddUpdate(LeftText);
                Broadcasts[1].AddChangeColour(LeftText, ColourEnum.BrightWhite);
                Broadcasts[1].AddChangeColour(LeftButton, ColourEnum.Black);
                // When requested, the key press is passed on after the flash.
                if (leftKeySend)
                    Broadcasts[1].AddKeyEmulate(KeyEnum.LeftSpecial);
                Broadcasts[1].DebugName = "leftSpecialAction";
            }
            else
            {
                // A hidden key still gets its button sprite and rectangle, but LeftText and
                // LeftAction stay null.
                LeftButton = Sprite("spleftbutton");
                Broadcast.AddCreateRectangle(LeftButton, 0, 111, 64, 14, leftKeyStatus == KeyStatusEnum.Blanked ? ColourEnum.BrightWhite : ColourEnum.Black, leftKeyStatus == KeyStatusEnum.Blanked);
            }

            if (rightKeyStatus != KeyStatusEnum.Hidden)
            {
                // Right button (with action) bitmaps
                rightString = new WordpadString(rightButton, ColourEnum.BrightWhite, FontSizeEnum.Medium, 60, 1, false);
                if (rightString.IsOverrun)
                    rightString = new WordpadString(rightButton, ColourEnum.BrightWhite, FontSizeEnum.Small, 60, 1, false);

                RightButton = Sprite("sprightbutton");
                RightText = Sprite("sprighttext");
                Broadcast.AddCreateRectangle(RightButton, 96, 111, 64, 14, rightButton == string.Empty ? ColourEnum.BrightWhite : ColourEnum.Black, true);
                // The right button spans x 96 to 160, so the label is centred on x 128.
                Broadcast.AddCreateText(RightText, rightString, 128 - (rightString.Width / 2), rightString.FontSize == FontSizeEnum.Small ? 114 : 112, false, TextAlignEnum.Left);

                // Index 2 when a left action already took index 1, otherwise 1.
                int broadcastNumber = (leftKeyStatus != KeyStatusEnum.Hidden) ? 2 : 1;
                // Right button (with action) broadcast action
                if (rightButton != string.Empty)
                    Broadcast.AddKeyAction(KeyEnum.RightSpecial, Broadcasts[broadcastNumber], false);
                RightAction = Broadcasts[broadcastNumber];
                Broadcasts[broadcastNumber].AddChangeColour(RightText, ColourEnum.Yellow);
                Broadcasts[broadcastNumber].AddChangeColour(RightButton, ColourEnum.DarkBlue);
                Broadcasts[broadcastNumber].AddUpdate(RightButton);
                Broadcasts[broadcastNumber].AddUpdate(RightText);
                Broadcasts[broadcastNumber].AddChangeColour(RightText, ColourEnum.BrightWhite);
                Broadcasts[broadcastNumber].AddChangeColour(RightButton, ColourEnum.Black);
                if (rightKeySend)
                    Broadcasts[broadcastNumber].AddKeyEmulate(KeyEnum.RightSpecial);
                Broadcasts[broadcastNumber].DebugName = "rightSpecialAction";
            }
            else
            {
                RightButton = Sprite("sprightbutton");
                Broadcast.AddCreateRectangle(RightButton, 96, 111, 64, 14, rightKeyStatus == KeyStatusEnum.Blanked ? ColourEnum.BrightWhite : ColourEnum.Black, rightKeyStatus == KeyStatusEnum.Blanked);
            }

            // The chip box sits between the two buttons and starts with "00" as its text, centred
            // on x 80.
            if (showChip)
            {
                // Create chip id display
                ChipArea = Sprite("chipArea");
                ChipText = Sprite("chipText");
                Broadcast.AddCreateRectangle(ChipArea, 69, 107, 22, 21, ColourEnum.DarkBlue, true);
                Broadcast.AddCreateText(ChipText, new WordpadString("00", ColourEnum.Yellow, FontSizeEnum.Medium, 160, 1, false), 80, 112, false, TextAlignEnum.Center);
            }

            // A null title skips the banner, while an empty string still draws the blue strip.
            if (topBanner != null)
            {
                TopBanner = Sprite("topBanner");
                Broadcast.AddCreateRectangle(TopBanner, 0, 0, 160, 11, ColourEnum.Blue, true);
                TopTitle = Sprite("topTitle");
                Broadcast.AddCreateText(TopTitle, new WordpadString(topBanner, ColourEnum.White, FontSizeEnum.Small, 160, 1, false), 0, 1, false, TextAlignEnum.Center);
            }
            Broadcast.DebugName = "specialButtons";

            // Set the main entry call to use the first broadcast
            AddMainEntryCall(0);
        }
    }
}
