/*
 * Shows a handset's firmware version full screen, in red when it is older than
 * ProgramHelper.HandsetResourceVersion and in green otherwise. Only the red case adds a wait
 * before the screen is redrawn. The page adds no units of its own, and it asks for no required
 * interface units.
 */
using System;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Firmware;
using MILATOR.Response.Wordpad.Interface.Pages;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Registration
{
    public class ProgramWordpadInterfacePage : WordpadPage
    {
        public ProgramWordpadInterfacePage()
        {
        }
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Fixed ids 0 and 1 are used here instead of Sprite(), and both references get the
            // same (0, 10) offset.
            ResourceReference rectangle = new ResourceReference(0);
            rectangle.ApplyOffset(0, 10);
            ResourceReference text = new ResourceReference(1);
            text.ApplyOffset(0, 10);
            // A lower version number counts as outdated, and equal or higher counts as current.
            if (player.Firmware < ProgramHelper.HandsetResourceVersion)
            {
                // The 160 by 128 rectangle fills the screen, and the text is centred on x 80
                // across a width of 160.
                paintStream.AddCreateRectangle(rectangle, 0, 0, 160, 128, ColourEnum.Red, false);
                paintStream.AddCreateText(text, new WordpadString(ProgramHelper.ConvertVersionToText(player.Firmware), ColourEnum.Red, FontSizeEnum.Huge, 160, 1, false), 80, 56, false, TextAlignEnum.Center);
                // This wait is added only in the outdated branch, so a current handset goes on to
                // the redraw at once.
                paintStream.AddMotionWait(30, PaintStream.PaintEnum.PaintIndividual);
            }
            else
            {
                paintStream.AddCreateRectangle(rectangle, 0, 0, 160, 128, ColourEnum.Green, false);
                paintStream.AddCreateText(text, new WordpadString(ProgramHelper.ConvertVersionToText(player.Firmware), ColourEnum.Green, FontSizeEnum.Huge, 160, 1, false), 80, 56, false, TextAlignEnum.Center);
            }
            // The redraw closes the current inline block, and a new one painted individually is
            // then opened, so the reset comes in its own block after the version screen.
            paintStream.AddRedraw();
            paintStream.EndInLine();
            paintStream.BeginInLine(PaintStream.PaintEnum.PaintIndividual);
            paintStream.AddReset();
        }
        public override void AddPageDependentUnits()
        {
        }
        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[0];
        }
    }
}
