/*
 * Draws a grey bracket to the right of the central cell for a linked right neighbour. It runs from
 * the right edge at y2 in to x3+3, down to y3 and back out. With the joypad values this gives
 * (159,20)→(143,20)→(143,88)→(159,88).
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesRightWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesRightWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Grey);

            Broadcast.AddPolyLinePoint(x4, y2);
            // The gap places this edge 3 pixels outside the black frame.
            Broadcast.AddPolyLinePoint(x3 + gridGap, y2);
            Broadcast.AddPolyLinePoint(x3 + gridGap, y3);
            Broadcast.AddPolyLineTerminus(x4, y3);

            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
