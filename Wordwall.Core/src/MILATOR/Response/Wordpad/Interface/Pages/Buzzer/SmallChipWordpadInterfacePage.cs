/*
 * Shows a player's chip on the small chip unit. On each redraw it looks up the shared
 * SmallChipWordpadInterfaceUnit and writes the chip number in huge text. It then colours the text
 * and area from the player's colours and queues a full redraw. Key presses are left to the base
 * page, and ListRequiredInterfaceUnits declares the small chip unit as required.
 */
using System;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Buzzer;
using MILATOR.Response.Wordpad.Interface.Pages;

namespace MILATOR.Response.Wordpad.Interface.Pages.Buzzer
{
    public class SmallChipWordpadInterfacePage : WordpadPage
    {
        /// <summary>
        /// Filled from the page-independent units at each redraw; null before the first one.
        /// </summary>
        SmallChipWordpadInterfaceUnit flashChipUnit;

        public SmallChipWordpadInterfacePage(Boolean isKeyLock)
        {
            this.KeyLock = isKeyLock;
        }




        public override void AddPageDependentUnits()
        {
        }

        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            this.flashChipUnit = (SmallChipWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(SmallChipWordpadInterfaceUnit));
            // A black or white foreground uses the fixed colour; other colours are written into
            // the DarkRed palette entry, which the text then uses.
            if (player.ForeColor.IsBlack)
                paintStream.AddChangeText(this.flashChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.Black, FontSizeEnum.Huge, 160, 1, false));
            else if (player.ForeColor.IsWhite)
                paintStream.AddChangeText(this.flashChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.White, FontSizeEnum.Huge, 160, 1, false));
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkRed, player.ForeColor);
                paintStream.AddChangeText(this.flashChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.DarkRed, FontSizeEnum.Huge, 160, 1, false));
            }
            // The background takes the same path through the DarkGreen palette entry.
            if (player.BackColor.IsWhite)
                paintStream.AddChangeColour(this.flashChipUnit.ChipArea, ColourEnum.White);
            else if (player.BackColor.IsBlack)
                paintStream.AddChangeColour(this.flashChipUnit.ChipArea, ColourEnum.Black);
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkGreen, player.BackColor);
                paintStream.AddChangeColour(this.flashChipUnit.ChipArea, ColourEnum.DarkGreen);
            }
            paintStream.AddRedraw();
        }

        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[] { typeof(SmallChipWordpadInterfaceUnit) };
        }
    }
}
