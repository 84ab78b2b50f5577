/*
 * Shows a player's chip on the normal chip unit and treats any key press as a poll. On each redraw
 * it looks up the shared NormalChipWordpadInterfaceUnit and writes the chip number in huge text.
 * It then colours the text and area from the player's colours and queues a full redraw.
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
    public class NormalChipWordpadInterfacePage : WordpadPage
    {
        /// <summary>
        /// Assigned on each redraw from the page-independent units; it stays null until the first
        /// redraw.
        /// </summary>
        NormalChipWordpadInterfaceUnit smallChipUnit;

        public NormalChipWordpadInterfacePage(Boolean isKeyLock)
        {
            this.KeyLock = isKeyLock;
        }




        /// <summary>
        /// Every key, whatever its value, sends a poll for the node's player with 0 as the second
        /// argument. The game must be a WordwallGame; otherwise the as cast yields null and the
        /// call throws.
        /// </summary>
        public override void ProcessKeyPress(Response.Wordpad.Game.IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            (game as WordwallGame).OnPlayerCommandPoll(node.WordpadPlayer, 0);
        }



        public override void AddPageDependentUnits()
        {
        }

        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            this.smallChipUnit = (NormalChipWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(NormalChipWordpadInterfaceUnit));
            // A black or white foreground is used directly; any other colour is loaded into the
            // DarkRed palette entry before the text is drawn in DarkRed.
            if (player.ForeColor.IsBlack)
                paintStream.AddChangeText(this.smallChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.Black, FontSizeEnum.Huge, 160, 1, false));
            else if (player.ForeColor.IsWhite)
                paintStream.AddChangeText(this.smallChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.White, FontSizeEnum.Huge, 160, 1, false));
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkRed, player.ForeColor);
                paintStream.AddChangeText(this.smallChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.DarkRed, FontSizeEnum.Huge, 160, 1, false));
            }
            // The chip area uses white or black directly, or otherwise the player's back colour
            // loaded into the DarkGreen palette entry.
            if (player.BackColor.IsWhite)
                paintStream.AddChangeColour(this.smallChipUnit.ChipArea, ColourEnum.White);
            else if (player.BackColor.IsBlack)
                paintStream.AddChangeColour(this.smallChipUnit.ChipArea, ColourEnum.Black);
            else
            {
                paintStream.AddChangeSystemPalette(ColourEnum.DarkGreen, player.BackColor);
                paintStream.AddChangeColour(this.smallChipUnit.ChipArea, ColourEnum.DarkGreen);
            }
            paintStream.AddRedraw();
        }

        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[] { typeof(NormalChipWordpadInterfaceUnit) };
        }
    }
}
