/*
 * Draws a grey L-shaped stub for a linked bottom-right corner: across at y3+3 from the right edge
 * to x3+3, then down to y4. With the joypad page's grid values this gives
 * (159,91)→(143,91)→(143,108).
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesBottomRightWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesBottomRightWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Grey);

            // The stub is offset by gridGap so it does not touch the central frame.
            Broadcast.AddPolyLinePoint(x4, y3 + gridGap);
            Broadcast.AddPolyLinePoint(x3 + gridGap, y3 + gridGap);
            Broadcast.AddPolyLineTerminus(x3 + gridGap, y4);

            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
