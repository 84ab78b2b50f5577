/*
 * Creates four direction cursor sprites around the grid. They are drawn with a dull palette and
 * switch to a bright palette when the matching key is pressed. When a textbox is present, each key
 * runs its own broadcast, which brightens the cursor, updates it and emulates the key again.
 * Without a textbox, the key action swaps the palettes directly. JoypadWordpadInterfacePage reads
 * the four cursor properties to hide directions that have no linked zone.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridCursorsWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        /// <summary>
        /// Both palettes are derived from the left cursor image, so all four cursors share one dull
        /// palette and one bright one.
        /// </summary>
        private ResourceReference dullCursorPalette, brightCursorPalette;

        public ResourceReference LeftCursor { get; private set; }
        public ResourceReference RightCursor { get; private set; }
        public ResourceReference UpCursor { get; private set; }
        public ResourceReference DownCursor { get; private set; }


        public GridCursorsWordpadInterfaceUnit(bool isTextboxPresent)
        {
            // Traced through the calls below, the left cursor sits at (5,50), the right at
            // (147,50), the up at (75,6) and the down at (76,95). The up cursor uses sizeHorz (6)
            // as its y.
            int horzLstart = 5;
            int horzRstart = horzLstart + 142;
            int vertUstart = 50;
            int vertDstart = vertUstart + 25;
            int sizeHorz = 6;
            int downY = 95;

            // With a textbox there are five broadcasts: the main one plus one per direction at
            // indices 1–4. Otherwise only the main broadcast is used.
            CreateBroadcasts(isTextboxPresent ? 5 : 1);

            Broadcast.AddCreatePalette(dullCursorPalette = base.Palette(null),
                WordpadInterface.FlatLeftCursor.GetPalette());
            Broadcast.AddCreatePalette(brightCursorPalette = base.Palette(null),
                WordpadInterface.FlatLeftCursor.GetAlternativePalette());

            Broadcast.AddCreateBitmap(LeftCursor = base.Sprite(null), horzLstart, vertUstart,
                WordpadInterface.FlatLeftCursor.GetBitmap());
            Broadcast.AddCreateBitmap(RightCursor = base.Sprite(null), horzRstart, vertUstart,
                WordpadInterface.FlatRightCursor.GetBitmap());
            Broadcast.AddCreateBitmap(UpCursor = base.Sprite(null), vertDstart, sizeHorz,
                WordpadInterface.FlatUpCursor.GetBitmap());
            Broadcast.AddCreateBitmap(DownCursor = base.Sprite(null), vertDstart + 1, downY,
                WordpadInterface.FlatDownCursor.GetBitmap());

            // All cursors start on the dull palette.
            Broadcast.AddChangePalette(LeftCursor, dullCursorPalette);
            Broadcast.AddChangePalette(RightCursor, dullCursorPalette);
            Broadcast.AddChangePalette(UpCursor, dullCursorPalette);
            Broadcast.AddChangePalette(DownCursor, dullCursorPalette);

            // Index 1 is Left, 2 is Right, 3 is Return (the up cursor) and 4 is Down. Each one
            // brightens its cursor, updates it and emulates the same key.
            if (isTextboxPresent)
            {
                Broadcasts[1].AddChangePalette(LeftCursor, brightCursorPalette);
                Broadcasts[1].AddUpdate(LeftCursor);
                Broadcasts[1].AddKeyEmulate(KeyEnum.Left);
                Broadcasts[1].DebugName = "gridCursorLeft";

                Broadcasts[2].AddChangePalette(RightCursor, brightCursorPalette);
                Broadcasts[2].AddUpdate(RightCursor);
                Broadcasts[2].AddKeyEmulate(KeyEnum.Right);
                Broadcasts[2].DebugName = "gridCursorRight";

                Broadcasts[3].AddChangePalette(UpCursor, brightCursorPalette);
                Broadcasts[3].AddUpdate(UpCursor);
                Broadcasts[3].AddKeyEmulate(KeyEnum.Return);
                Broadcasts[3].DebugName = "gridCursorUp";

                Broadcasts[4].AddChangePalette(DownCursor, brightCursorPalette);
                Broadcasts[4].AddUpdate(DownCursor);
                Broadcasts[4].AddKeyEmulate(KeyEnum.Down);
                Broadcasts[4].DebugName = "gridCursorDown";

                // Pressing a key on the main broadcast runs the matching per-direction broadcast.
                Broadcast.AddKeyAction(KeyEnum.Left, Broadcasts[1], false);
                Broadcast.AddKeyAction(KeyEnum.Right, Broadcasts[2], false);
                Broadcast.AddKeyAction(KeyEnum.Return, Broadcasts[3], false);
                Broadcast.AddKeyAction(KeyEnum.Down, Broadcasts[4], false);
            }
            else
            {
                // The dull palette is passed before the bright one, so the key action swaps the
                // cursor from dull to bright.
                Broadcast.AddKeyAction(KeyEnum.Left, LeftCursor, dullCursorPalette, brightCursorPalette);
                Broadcast.AddKeyAction(KeyEnum.Right, RightCursor, dullCursorPalette, brightCursorPalette);
                Broadcast.AddKeyAction(KeyEnum.Return, UpCursor, dullCursorPalette, brightCursorPalette);
                Broadcast.AddKeyAction(KeyEnum.Down, DownCursor, dullCursorPalette, brightCursorPalette);
            }

            Broadcast.DebugName = "gridCursors";

            AddMainEntryCall(Broadcast);
        }
    }
}
