/*
 * Draws a grey L-shaped stub for a linked top-right corner: across at y2-3 from the right edge to
 * x3+3, then up to y1. With the joypad page's grid values this gives (159,17)→(143,17)→(143,0).
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesTopRightWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesTopRightWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Grey);

            // Offsetting by gridGap keeps the stub 3 pixels clear of the central frame.
            Broadcast.AddPolyLinePoint(x4, y2 - gridGap);
            Broadcast.AddPolyLinePoint(x3 + gridGap, y2 - gridGap);
            Broadcast.AddPolyLineTerminus(x3 + gridGap, y1);

            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
