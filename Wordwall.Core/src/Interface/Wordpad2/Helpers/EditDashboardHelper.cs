/*
 * Static helpers that queue commands on a PaintStream to edit a DashboardWordpadInterfaceUnit: the
 * top title, the left and right key labels and actions, the chip number and colours, and the
 * visibility of each part. Every helper that touches sprites first checks that those sprites exist
 * on the dashboard and throws InvalidOperationException if they do not, so callers need a
 * dashboard built with those parts. Nothing is drawn here; commands are only appended to the
 * stream. The text and chip-number helpers can also queue updates so that sprites already on
 * screen are repainted.
 */
using System;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers
{
    public static class EditDashboardHelper
    {
        /// <summary>
        /// Binds the dashboard's LeftAction to the LeftSpecial key; unlike the sprite helpers, this
        /// makes no check that the left button exists.
        /// </summary>
        public static void AddLeftAction(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit)
        {
            stream.AddKeyAction(KeyEnum.LeftSpecial, dashboardUnit.LeftAction, false);
        }

        /// <summary>
        /// Mirror of AddLeftAction for RightAction on the RightSpecial key, also without a sprite
        /// check.
        /// </summary>
        public static void AddRightAction(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit)
        {
            stream.AddKeyAction(KeyEnum.RightSpecial, dashboardUnit.RightAction, false);
        }

        /// <summary>
        /// Replaces the top title with a white, medium-size string; both the banner and the title
        /// sprite must exist. With redraw set, the banner is queued for update as well as the
        /// title, so the area behind the text is repainted.
        /// </summary>
        public static void AddChangeTopText(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, String topTitle, Boolean redraw)
        {
            if (dashboardUnit.TopBanner == null || dashboardUnit.TopTitle == null)
                throw new InvalidOperationException("dashboard top banner not defined");
            WordpadString title = new WordpadString(topTitle, ColourEnum.White, FontSizeEnum.Medium, 156, 1, false);
            stream.AddChangeText(dashboardUnit.TopTitle, title);
            // Although the visibility is unchanged, this informs Wordpad that the existing sprites are dirty and
            // need to be redrawn
            if (redraw)
            {
                stream.AddUpdate(dashboardUnit.TopBanner);
                stream.AddUpdate(dashboardUnit.TopTitle);
            }
        }

        /// <summary>
        /// Overload for a label already encoded as a PaintStream, so the caller must pass its
        /// width. The label is centred on x = 32 at y 112; a width of 40 gives x = 32 - 40 / 2 =
        /// 12.
        /// </summary>
        public static void AddChangeLeftText(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, PaintStream leftTextStream, Int32 textWidth, Boolean redraw)
        {
            if (dashboardUnit.LeftButton == null || dashboardUnit.LeftText == null)
                throw new InvalidOperationException("left dashboard button not defined");

            stream.AddChangeText(dashboardUnit.LeftText, leftTextStream);
            stream.AddChangePosition(dashboardUnit.LeftText, 32 - textWidth / 2, 112, false);
            // Although the visibility is unchanged, this informs Wordpad that the existing sprites are dirty and
            // need to be redrawn
            if (redraw)
            {
                stream.AddUpdate(dashboardUnit.LeftButton);
                stream.AddUpdate(dashboardUnit.LeftText);
            }
        }

        /// <summary>
        /// Same as the left stream overload but centred on x = 128; a width of 40 gives x = 128 -
        /// 20 = 108, at y 112.
        /// </summary>
        public static void AddChangeRightText(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, PaintStream rightTextStream, Int32 textWidth, Boolean redraw)
        {
            if (dashboardUnit.RightButton == null || dashboardUnit.RightText == null)
                throw new InvalidOperationException("Right dashboard button not defined");

            stream.AddChangeText(dashboardUnit.RightText, rightTextStream);
            stream.AddChangePosition(dashboardUnit.RightText, 128 - textWidth / 2, 112, false);

            // Although the visibility is unchanged, this informs Wordpad that the existing sprites are dirty and
            // need to be redrawn
            if (redraw)
            {
                stream.AddUpdate(dashboardUnit.RightButton);
                stream.AddUpdate(dashboardUnit.RightText);
            }
        }

        /// <summary>
        /// Tries a huge white string first and falls back to medium only when the huge one reports
        /// IsOverrun. The chosen size is then prepended to the text before it is queued. Unlike the
        /// stream overload, redraw defaults to true.
        /// </summary>
        public static void AddChangeLeftText(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, String leftText, Boolean redraw = true)
        {
            if (dashboardUnit.LeftButton == null || dashboardUnit.LeftText == null)
                throw new InvalidOperationException("left dashboard button not defined");
            WordpadString text = new WordpadString(leftText, ColourEnum.White, FontSizeEnum.Huge, 60, 1, false);
            if (text.IsOverrun)
                text = new WordpadString(leftText, ColourEnum.White, FontSizeEnum.Medium, 60, 1, false);
            text.PrependFontSize();
            stream.AddChangeText(dashboardUnit.LeftText, text);
            // Centres on x = 32 using the measured width with integer division; a width of 31
            // gives 32 - 15 = 17. Medium text is placed at y 114, two below the huge text's 112.
            stream.AddChangePosition(dashboardUnit.LeftText, 32 - text.Width / 2, text.FontSize == FontSizeEnum.Medium ? 114 : 112, false);
            // Although the visibility is unchanged, this informs Wordpad that the existing sprites are dirty and
            // need to be redrawn
            if (redraw)
            {
                stream.AddUpdate(dashboardUnit.LeftButton);
                stream.AddUpdate(dashboardUnit.LeftText);
            }
        }

        /// <summary>
        /// Right-hand twin of the string overload: the same huge-then-medium fallback and prepended
        /// font size, but centred on x = 128.
        /// </summary>
        public static void AddChangeRightText(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, String rightText, Boolean redraw = true)
        {
            if (dashboardUnit.RightButton == null || dashboardUnit.RightText == null)
                throw new InvalidOperationException("right dashboard button not defined");
            WordpadString text = new WordpadString(rightText, ColourEnum.White, FontSizeEnum.Huge, 60, 1, false);
            if (text.IsOverrun)
                text = new WordpadString(rightText, ColourEnum.White, FontSizeEnum.Medium, 60, 1, false);
            text.PrependFontSize();
            stream.AddChangeText(dashboardUnit.RightText, text);
            stream.AddChangePosition(dashboardUnit.RightText, 128 - text.Width / 2, text.FontSize == FontSizeEnum.Medium ? 114 : 112, false);
            // Although the visibility is unchanged, this informs Wordpad that the existing sprites are dirty and
            // need to be redrawn
            if (redraw)
            {
                stream.AddUpdate(dashboardUnit.RightButton);
                stream.AddUpdate(dashboardUnit.RightText);
            }
        }

        /// <summary>
        /// Sets only the chip number, in huge text and the given colour; the chip area's colour is
        /// left unchanged.
        /// </summary>
        public static void AddChangeChipId(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, Int32 chipId, ColourEnum colour, Boolean redraw)
        {
            if (dashboardUnit.ChipArea == null || dashboardUnit.ChipText == null)
                throw new InvalidOperationException("dashboard chip not defined");
            WordpadString chip = new WordpadString(chipId.ToString(), colour, FontSizeEnum.Huge, 160, 1, false);
            stream.AddChangeText(dashboardUnit.ChipText, chip);
            // Although the visibility is unchanged, this informs Wordpad that the existing sprites are dirty and
            // need to be redrawn
            if (redraw)
            {
                stream.AddUpdate(dashboardUnit.ChipArea);
                stream.AddUpdate(dashboardUnit.ChipText);
            }
        }

        /// <summary>
        /// Showing the label greys the button and queues its update before making the label
        /// visible. Hiding reverses this: the label is hidden first, then the button turns bright
        /// blue and is updated. The button update is queued in both branches, whatever redraw says.
        /// </summary>
        public static void AddChangeLeftVisible(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, Boolean isLeftVisible, Boolean redraw)
        {
            if (dashboardUnit.LeftButton == null || dashboardUnit.LeftText == null)
                throw new InvalidOperationException("left dashboard button not defined");
            if (isLeftVisible)
            {
                stream.AddChangeColour(dashboardUnit.LeftButton, ColourEnum.Grey);
                stream.AddUpdate(dashboardUnit.LeftButton);
                stream.AddChangeVisibility(dashboardUnit.LeftText, true, true);
            }
            else
            {
                stream.AddChangeVisibility(dashboardUnit.LeftText, false, false);
                stream.AddChangeColour(dashboardUnit.LeftButton, ColourEnum.BrightBlue);
                stream.AddUpdate(dashboardUnit.LeftButton);
            }
        }

        /// <summary>
        /// Right-hand twin of AddChangeLeftVisible, with the same order of steps in each branch.
        /// </summary>
        public static void AddChangeRightVisible(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, Boolean isRightVisible, Boolean redraw)
        {
            if (dashboardUnit.RightButton == null || dashboardUnit.RightText == null)
                throw new InvalidOperationException("right dashboard button not defined");
            if (isRightVisible)
            {
                stream.AddChangeColour(dashboardUnit.RightButton, ColourEnum.Grey);
                stream.AddUpdate(dashboardUnit.RightButton);
                stream.AddChangeVisibility(dashboardUnit.RightText, true, true);
            }
            else
            {
                stream.AddChangeVisibility(dashboardUnit.RightText, false, false);
                stream.AddChangeColour(dashboardUnit.RightButton, ColourEnum.BrightBlue);
                stream.AddUpdate(dashboardUnit.RightButton);
            }
        }

        /// <summary>
        /// Showing makes the chip area visible before its text; hiding removes the text first and
        /// then the area. The area is the only call in the hiding branch whose second visibility
        /// argument is true.
        /// </summary>
        public static void AddChangeChipVisible(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, Boolean isChipVisible, Boolean redraw)
        {
            if (dashboardUnit.ChipArea == null || dashboardUnit.ChipText == null)
                throw new InvalidOperationException("dashboard chip not defined");
            if (isChipVisible)
            {
                stream.AddChangeVisibility(dashboardUnit.ChipArea, true, true);
                stream.AddChangeVisibility(dashboardUnit.ChipText, true, true);
            }
            else
            {
                stream.AddChangeVisibility(dashboardUnit.ChipText, false, false);
                stream.AddChangeVisibility(dashboardUnit.ChipArea, false, true);
            }
        }

        /// <summary>
        /// Same ordering as the chip helper: the banner is shown before the title, and the title is
        /// hidden before the banner.
        /// </summary>
        public static void AddChangeTopVisible(PaintStream stream, DashboardWordpadInterfaceUnit dashboardUnit, Boolean isTopVisible, Boolean redraw)
        {
            if (dashboardUnit.TopBanner == null || dashboardUnit.TopTitle == null)
                throw new InvalidOperationException("dashboard top banner not defined");
            if (isTopVisible)
            {
                stream.AddChangeVisibility(dashboardUnit.TopBanner, true, true);
                stream.AddChangeVisibility(dashboardUnit.TopTitle, true, true);
            }
            else
            {
                stream.AddChangeVisibility(dashboardUnit.TopTitle, false, false);
                stream.AddChangeVisibility(dashboardUnit.TopBanner, false, true);
            }
        }




        /// <summary>
        /// Writes the player's chip number in medium text. A black or white foreground uses the
        /// fixed colour. Any other foreground is first written into the DarkRed palette entry, and
        /// the text is then drawn in DarkRed.
        /// </summary>
        public static void AddPlayerChip(PaintStream paintStream, DashboardWordpadInterfaceUnit dashboardUnit, Response.Wordpad.Game.WordpadPlayer player)
        {
            if (dashboardUnit.ChipArea == null || dashboardUnit.ChipText == null)
                throw new InvalidOperationException("dashboard chip not defined");
            if (player.ForeColor.IsBlack)
                paintStream.AddChangeText(dashboardUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.Black, FontSizeEnum.Medium, 160, 1, false));
            else if (player.ForeColor.IsWhite)
                paintStream.AddChangeText(dashboardUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.White, FontSizeEnum.Medium, 160, 1, false));
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkRed, player.ForeColor);
                paintStream.AddChangeText(dashboardUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.DarkRed, FontSizeEnum.Medium, 160, 1, false));
            }
            // The chip area follows the same rule: white or black directly, otherwise the player's
            // back colour is loaded into the DarkGreen palette entry and the area uses DarkGreen.
            if (player.BackColor.IsWhite)
                paintStream.AddChangeColour(dashboardUnit.ChipArea, ColourEnum.White);
            else if (player.BackColor.IsBlack)
                paintStream.AddChangeColour(dashboardUnit.ChipArea, ColourEnum.Black);
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkGreen, player.BackColor);
                paintStream.AddChangeColour(dashboardUnit.ChipArea, ColourEnum.DarkGreen);
            }
        }

    }
}
