/*
 * Shows a player's chip on the big chip unit. On each redraw it looks up the shared
 * BigChipWordpadInterfaceUnit and writes the chip number in large text. It then colours the text
 * and area from the player's foreground and background colours and queues a full redraw.
 * ListRequiredInterfaceUnits declares that unit as required, and the page adds no units of its
 * own.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Buzzer;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Response.Wordpad.Interface.Pages.Buzzer
{
    public class BigChipWordpadInterfacePage : WordpadPage
    {
        BigChipWordpadInterfaceUnit bigChipUnit;


        /// <summary>
        /// Stores isKeyLock in the inherited KeyLock property.
        /// </summary>
        public BigChipWordpadInterfacePage(Boolean isKeyLock)
        {
            this.KeyLock = isKeyLock;
        }




        public override void AddPageDependentUnits()
        {
        }

        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Looked up again on every redraw; the field only holds the result of the most recent
            // lookup.
            this.bigChipUnit = (BigChipWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(BigChipWordpadInterfaceUnit));
            // A black or white foreground uses the fixed colour. Any other colour is first written
            // into the DarkRed palette entry, so the text drawn in DarkRed shows the player's
            // colour.
            if (player.ForeColor.IsBlack)
                paintStream.AddChangeText(this.bigChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.Black, FontSizeEnum.Large, 160, 1, false));
            else if (player.ForeColor.IsWhite)
                paintStream.AddChangeText(this.bigChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.White, FontSizeEnum.Large, 160, 1, false));
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkRed, player.ForeColor);
                paintStream.AddChangeText(this.bigChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.DarkRed, FontSizeEnum.Large, 160, 1, false));
            }
            // The background follows the same rule with the DarkGreen palette entry.
            if (player.BackColor.IsWhite)
                paintStream.AddChangeColour(this.bigChipUnit.ChipArea, ColourEnum.White);
            else if (player.BackColor.IsBlack)
                paintStream.AddChangeColour(this.bigChipUnit.ChipArea, ColourEnum.Black);
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkGreen, player.BackColor);
                paintStream.AddChangeColour(this.bigChipUnit.ChipArea, ColourEnum.DarkGreen);
            }
            paintStream.AddRedraw();
        }

        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[] { typeof(BigChipWordpadInterfaceUnit) };
        }
    }
}
