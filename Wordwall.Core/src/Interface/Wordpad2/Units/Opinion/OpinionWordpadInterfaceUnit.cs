/*
 * Builds every paint stream of a horizontal opinion scale once, in the constructor. The main
 * Broadcast creates the side cursors, the moving up arrow, the tick line, the descriptor text and
 * a one-row grid. Broadcasts 1..n each select scale position i−1. Broadcast n+1 reports the grid
 * position. Broadcasts n+2..2n+1 each hold one descriptor label. AddSelection writes the same
 * selection steps into any stream, so pages can restore a chosen position.
 */
using System;
using System.Linq;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Opinion
{
    public class OpinionWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        /// <summary>
        /// Y of the scale line. Each tick runs from y−2 to y+3, and the arrow sits below at 91.
        /// </summary>
        private const int y = 85;
        
        private int scaleDivisions;
        private int scaleGaps;

        private int scaleStart;
        private int scaleGap;


        /// <summary>
        /// Palettes that the Left and Right key actions switch each side cursor between.
        /// </summary>
        public ResourceReference brightCursorPalette 
        {
            get;
            private set;
        }
        public ResourceReference dullCursorPalette
        {
            get;
            private set;
        }

        private ResourceReference descriptorText;

        private string[] descriptors;


        public ResourceReference upArrow
        {
            get;
            private set;
        }

        public ResourceReference leftCursor
        {
            get;
            private set;
        }

        public ResourceReference rightCursor
        {
            get;
            private set;
        }
        /// <summary>
        /// Selectors[i] is Broadcasts[i + 1], the stream that moves the scale to position i.
        /// </summary>
        public PaintStream[] Selectors
        {
            get;
            private set;
        }

        public OpinionWordpadInterfaceUnit(string[] descriptors)
        {
            this.descriptors = descriptors;
            scaleDivisions = descriptors.Length;
            scaleGaps = scaleDivisions - 1;

            // Stream layout for n descriptors: index 0, n selectors, one report stream, then n
            // label streams, giving 2 + 2n in total.
            CreateBroadcasts(2 + 2 * descriptors.Length);

            // Gap and start are chosen by the number of gaps, so fewer divisions get wider
            // spacing. For example, 5 descriptors give 4 gaps, so gap 20 and start 40.
            switch (scaleGaps)
            {
                case 1:
                    scaleGap = 32;
                    scaleStart = 64;
                    break;
                case 2:
                    scaleGap = 32;
                    scaleStart = 48;
                    break;
                case 3:
                    scaleGap = 32;
                    scaleStart = 32;
                    break;
                case 4:
                    scaleGap = 20;
                    scaleStart = 40;
                    break;
                case 5:
                    scaleGap = 20;
                    scaleStart = 30;
                    break;
                case 6:
                    scaleGap = 20;
                    scaleStart = 20;
                    break;
                case 7:
                    scaleGap = 16;
                    scaleStart = 24;
                    break;
                case 8:
                    scaleGap = 16;
                    scaleStart = 16;
                    break;
                case 9:
                    scaleGap = 10;
                    scaleStart = 35;
                    break;
                case 10:
                    scaleGap = 10;
                    scaleStart = 30;
                    break;
                default:
                    throw new ArgumentException();
            }
            // The whole scale shifts left by 2. Continuing the example, start is 38 and end is 38
            // + 20·4 = 118, with ticks at 38, 58, 78, 98 and 118.
            scaleStart -= 2;
            int scaleEnd = scaleStart + scaleGap * scaleGaps;

            int i;
            int labelX;

            Broadcast.AddCreateBitmap(
                leftCursor = Sprite(),
                scaleStart - WordpadInterface.FlatLeftCursor.Width - 3, 82,
                WordpadInterface.FlatLeftCursor.GetBitmap());

            // The right cursor sits 3 past the last tick, at x 121 in the example. The left cursor
            // ends 3 before the first tick.
            Broadcast.AddCreateBitmap(
                rightCursor = Sprite(),
                scaleEnd + 3, 82,
                WordpadInterface.FlatRightCursor.GetBitmap());

            Broadcast.AddCreatePalette(
                dullCursorPalette = Palette(),
                WordpadInterface.FlatLeftCursor.GetPalette());

            Broadcast.AddCreatePalette(
                brightCursorPalette = Palette(),
                WordpadInterface.FlatRightCursor.GetAlternativePalette());

            Broadcast.AddChangePalette(leftCursor, dullCursorPalette);
            Broadcast.AddChangePalette(rightCursor, dullCursorPalette);
            Broadcast.AddKeyAction(KeyEnum.Left, leftCursor, dullCursorPalette, brightCursorPalette);
            Broadcast.AddKeyAction(KeyEnum.Right, rightCursor, dullCursorPalette, brightCursorPalette);

            // The arrow is drawn 4 left of a tick so it sits centred under it. Selection moves it
            // to scaleStart − 4 + scaleGap·i.
            Broadcast.AddCreateImage(
                upArrow = Sprite(),
                Palette(),
                scaleStart - 4, 91,
                WordpadInterface.FlatBlueUpArrow);
            
            Broadcast.BeginPolyLine(Sprite(), ColourEnum.Black);
            Broadcast.AddPolyLinePoint(scaleStart, y);
            Broadcast.AddPolyLineTerminus(scaleEnd, y);
            for (i = 0; i < scaleDivisions; i++)
            {
                labelX = scaleStart + i * scaleGap;
                Broadcast.AddPolyLinePoint(labelX, y - 2);
                Broadcast.AddPolyLineTerminus(labelX, y + 3);
            }
            Broadcast.EndPolyLine();

            ResourceReference descriptorGrid = Sprite();
            descriptorText = Sprite();
            Broadcast.AddCreateText(descriptorText, new WordpadString(string.Empty, ColourEnum.DarkGrey, FontSizeEnum.Small, WordpadInterface.ControlPanelWidth, 1, false), 80, 65, false, TextAlignEnum.Center );
            // The white strip and the grid cover the same area. The grid has one column per
            // division, so grid column i matches scale index i.
            Broadcast.AddCreateRectangle(descriptorGrid, WordpadInterface.ContentX, 65, 152, 14, ColourEnum.White, true);
            Broadcast.AddCreateGrid(descriptorGrid, WordpadInterface.ContentX, 65, 0, 0, scaleDivisions, 1, false, false);
            Broadcast.AddEditLock(true, true, true);

            Selectors = new PaintStream[descriptors.Length];

            Broadcast.DebugName = "opinionScale";
            for (i = 0; i < descriptors.Length; i++)
            {
                // Selector stream for position i. Its matching label stream is 2 + n + i.
                int broadcastId = i + 1;
                int submitId = 2 + descriptors.Length + i;

                Broadcasts[broadcastId].AddChangeText(descriptorText, Broadcasts[submitId]);

                if( i > 0 )
                {
                    // Neighbours are bound only inside the range, so Left at position 0 and Right
                    // at the last position do nothing instead of wrapping.
                    Broadcasts[broadcastId].AddKeyAction(KeyEnum.Left, Broadcasts[broadcastId - 1], false);
                }
                if( i < descriptors.Length - 1 )
                {
                    Broadcasts[broadcastId].AddKeyAction(KeyEnum.Right, Broadcasts[broadcastId + 1], false);
                }
                Broadcasts[broadcastId].AddGridPosition( i, 0 );
                // Selector streams glide the arrow over 5 steps, while AddSelection jumps it
                // straight to place.
                Broadcasts[broadcastId].AddMotionLinear(upArrow, scaleStart - 4 + scaleGap * i, 91, 5, null);
                Broadcasts[broadcastId].AddUpdate(descriptorGrid);
                Broadcasts[broadcastId].AddUpdate(descriptorText);
                Selectors[i] = Broadcasts[broadcastId];
            }
            int reportId = 1 + descriptors.Length;
            // The main stream binds Left to the first position and Right to the last. The
            // AddSelection call below then adds neighbour bindings for the middle position.
            Broadcast.AddKeyAction(KeyEnum.Left, Selectors[0], false);
            Broadcast.AddKeyAction(KeyEnum.Right, Selectors[descriptors.Length - 1], false);
            // Return runs the report stream, which reports the grid position set by the last
            // selection.
            Broadcasts[0].AddKeyAction(KeyEnum.Return, Broadcasts[reportId], true);
            Broadcasts[reportId].AddGridReport();

            for (i = 0; i < descriptors.Length; i++)
            {
                int idReport = 2 + descriptors.Length + i;
                // Each label stream holds one list item with the descriptor text. Selections pass
                // that stream to AddChangeText to swap the shown label.
                Broadcasts[idReport].AddListItem( new WordpadString(descriptors[i], ColourEnum.BrightWhite, FontSizeEnum.Small, 152, 1, true), false);
            }

            // The starting position is n / 2 with integer division, so 5 descriptors start at 2
            // and 4 descriptors start at 2, right of centre.
            AddSelection(Broadcast, descriptors.Length / 2);

            AddMainEntryCall(Broadcast);
        }

        /// <summary>
        /// Repeats a selector's steps (label, neighbour keys, grid position, arrow) into the given
        /// stream. scaleIndex must be 0..n−1, otherwise the Broadcasts and Selectors lookups go out
        /// of range.
        /// </summary>
        public void AddSelection(PaintStream stream, int scaleIndex)
        {
            int submitId = 2 + descriptors.Length + scaleIndex;
            stream.AddChangeText(descriptorText, Broadcasts[submitId]);
            if (scaleIndex > 0)
            {
                stream.AddKeyAction(KeyEnum.Left, Selectors[scaleIndex - 1], false);
            }
            if (scaleIndex < descriptors.Length - 1)
            {
                stream.AddKeyAction(KeyEnum.Right, Selectors[scaleIndex + 1], false);
            }
            stream.AddGridPosition(scaleIndex, 0);
            stream.AddChangePosition(upArrow, scaleStart - 4 + scaleGap * scaleIndex, 91, false);
        }

        /// <summary>
        /// Answer is always zero-based
        /// </summary>
        public PaintStream GetSubmitReport(int index)
        {
            // Offset by one because selector streams start at index 1, so the valid range for
            // index is 0..n−1.
            return Broadcasts[index + 1];
        }
    }
}
