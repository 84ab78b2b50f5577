/*
 * Draws a grey bracket above the central cell for a linked top neighbour. It drops from y1 to y2-3
 * at x2, runs across to x3 and rises back to y1. With the joypad values this gives
 * (20,0)→(20,17)→(140,17)→(140,0).
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesTopWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesTopWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Grey);

            Broadcast.AddPolyLinePoint(x2, y1);
            // The 3-pixel gap separates the bracket from the top edge of the cell.
            Broadcast.AddPolyLinePoint(x2, y2 - gridGap);
            Broadcast.AddPolyLinePoint(x3, y2 - gridGap);
            Broadcast.AddPolyLineTerminus(x3, y1);

            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
