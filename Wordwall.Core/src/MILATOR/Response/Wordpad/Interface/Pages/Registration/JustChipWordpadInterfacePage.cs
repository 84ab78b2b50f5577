/*
 * Paints a player's chip id into the single page-independent chip unit, with no units of its own.
 * The constructor turns on the key lock. Players with no game get a large bright-blue id. For
 * other players, the text and area colours follow their fore and back colours, and any colour that
 * is neither black nor white is loaded into a palette slot before use.
 */
using System;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;

namespace MILATOR.Response.Wordpad.Interface.Pages.Registration
{
    public class JustChipWordpadInterfacePage : WordpadPage
    {
        private JustChipWordpadInterfaceUnit justChipUnit;

        /// <summary>
        /// Constructor.
        /// </summary>
        public JustChipWordpadInterfacePage()
        {
            // Set when the page is built, so the key lock is in place before any redraw.
            this.KeyLock = true;
        }

        /// <summary>
        /// Implements AddPageDependentUnits().
        /// </summary>
        public override void AddPageDependentUnits()
        { }

        /// <summary>
        /// Implements AddToRedrawPaintStream().
        /// </summary>
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // The field is refreshed from the shared unit on every redraw.
            justChipUnit = (JustChipWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(JustChipWordpadInterfaceUnit));

            // A no-game player gets large bright-blue text, and the chip area colour is left
            // unchanged.
            if (player.IsNoGame)
            {
                paintStream.AddChangeText(this.justChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.BrightBlue, FontSizeEnum.Large, 160));
            }
            else
            {
                if (player.ForeColor.IsBlack)
                {
                    // A black foreground is drawn in Grey and a white one in White, both in the
                    // small font.
                    paintStream.AddChangeText(this.justChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.Grey, FontSizeEnum.Small, 160));
                }
                else if (player.ForeColor.IsWhite)
                {
                    paintStream.AddChangeText(this.justChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.White, FontSizeEnum.Small, 160));
                }
                else
                {
                    // The DarkRed palette slot is first set to the player's foreground, and then
                    // the text is drawn with DarkRed. The palette change must come first so the
                    // text shows the player's colour.
                    paintStream.AddChangeSystemPalette(ColourEnum.DarkRed, player.ForeColor);
                    paintStream.AddChangeText(this.justChipUnit.ChipText, new WordpadString(player.ChipId.ToString(), ColourEnum.DarkRed, FontSizeEnum.Small, 160));
                }

                // A white background is drawn White and a black one Grey. Any other colour goes
                // through the DarkGreen palette slot in the same way as the text.
                if (player.BackColor.IsWhite)
                {
                    paintStream.AddChangeColour(this.justChipUnit.ChipArea, ColourEnum.White);
                }
                else if (player.BackColor.IsBlack)
                {
                    paintStream.AddChangeColour(this.justChipUnit.ChipArea, ColourEnum.Grey);
                }
                else
                {
                    paintStream.AddChangeSystemPalette(ColourEnum.DarkGreen, player.BackColor);
                    paintStream.AddChangeColour(this.justChipUnit.ChipArea, ColourEnum.DarkGreen);
                }
            }
            // Reached on both branches, so every path ends with one redraw.
            paintStream.AddRedraw();
        }

        /// <summary>
        /// Implements ListRequiredInterfaceUnits().
        /// </summary>
        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[] { typeof(JustChipWordpadInterfaceUnit) };
        }
    }
}
