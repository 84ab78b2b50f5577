/*
 * Draws a grey bracket under the central cell for a linked bottom neighbour. It rises from y4 to
 * y3+3 at x2, runs across to x3 and drops back to y4. With the joypad values this gives
 * (20,108)→(20,91)→(140,91)→(140,108).
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesBottomWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesBottomWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Grey);

            Broadcast.AddPolyLinePoint(x2, y4);
            // The 3-pixel gap separates the bracket from the cell's lower edge.
            Broadcast.AddPolyLinePoint(x2, y3 + gridGap);
            Broadcast.AddPolyLinePoint(x3, y3 + gridGap);
            Broadcast.AddPolyLineTerminus(x3, y4);

            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
