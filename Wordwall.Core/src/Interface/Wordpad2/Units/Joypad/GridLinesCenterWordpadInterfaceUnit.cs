/*
 * Draws the outline of the central cell as a black rectangle placed at (x2,y2), whose size is
 * found by subtracting the inner corners. With the joypad page's grid values this is a rectangle
 * at (20,20) that is 120 wide and 68 high.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesCenterWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        private const int gridGap = 3;


        public GridLinesCenterWordpadInterfaceUnit(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);

            Broadcast.AddCreateRectangle(base.Sprite(null), x2, y2, x3 - x2, y3 - y2, ColourEnum.Black, false);
            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
