/*
 * Draws a grey bracket to the left of the central cell for a linked left neighbour. It runs from
 * the left edge at y2 in to x2-3, down to y3 and back out. With the joypad values this gives
 * (0,20)→(17,20)→(17,88)→(0,88).
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesLeftWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesLeftWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Grey);

            Broadcast.AddPolyLinePoint(x1, y2);
            // Stopping 3 pixels short of x2 leaves a gap before the black frame.
            Broadcast.AddPolyLinePoint(x2 - gridGap, y2);
            Broadcast.AddPolyLinePoint(x2 - gridGap, y3);
            Broadcast.AddPolyLineTerminus(x1, y3);

            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
