/*
 * Draws a tile's whole grid frame as one polyline broadcast. It starts with a black outline of the
 * central cell and then adds grey stubs toward each linked side and corner. Each flag adds the
 * same shape that the matching standalone GridLines side or corner unit draws, so one unit covers
 * any combination of links.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad
{
    public class GridLinesWordpadInterfaceUnit : WordpadInterfaceUnit
    {
        /// <summary>
        /// Every stub stops 3 pixels short of the central cell, which leaves a gap between the
        /// black frame and the grey neighbours.
        /// </summary>
        private const int gridGap = 3;


        public GridLinesWordpadInterfaceUnit(bool left, bool top, bool right, bool bottom, bool topLeft, bool topRight, bool bottomLeft, bool bottomRight, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
        {
            CreateBroadcasts(1);
            Broadcast.BeginPolyLine(base.Sprite(null), ColourEnum.Black);

            // The frame is a closed loop that returns to (x2,y2). With the joypad page's values it
            // outlines (20,20) to (140,88).
            Broadcast.AddPolyLinePoint(x2, y2);
            Broadcast.AddPolyLinePoint(x3, y2);
            Broadcast.AddPolyLinePoint(x3, y3);
            Broadcast.AddPolyLinePoint(x2, y3);
            Broadcast.AddPolyLineTerminus(x2, y2);

            // The points added after this colour change belong to the grey stubs.
            Broadcast.AddPolyLineColour(ColourEnum.Grey);

            // Side stubs are three-segment brackets spanning the full cell edge. For example, the
            // left stub is (0,20)→(17,20)→(17,88)→(0,88).
            if (left)
            {
                Broadcast.AddPolyLinePoint(x1, y2);
                Broadcast.AddPolyLinePoint(x2 - gridGap, y2);
                Broadcast.AddPolyLinePoint(x2 - gridGap, y3);
                Broadcast.AddPolyLineTerminus(x1, y3);
            }
            if (right)
            {
                Broadcast.AddPolyLinePoint(x4, y2);
                Broadcast.AddPolyLinePoint(x3 + gridGap, y2);
                Broadcast.AddPolyLinePoint(x3 + gridGap, y3);
                Broadcast.AddPolyLineTerminus(x4, y3);
            }
            if (top)
            {
                Broadcast.AddPolyLinePoint(x2, y1);
                Broadcast.AddPolyLinePoint(x2,  y2 - gridGap);
                Broadcast.AddPolyLinePoint(x3, y2 - gridGap);
                Broadcast.AddPolyLineTerminus(x3, y1);
            }
            if (bottom)
            {
                Broadcast.AddPolyLinePoint(x2, y4);
                Broadcast.AddPolyLinePoint(x2, y3 + gridGap);
                Broadcast.AddPolyLinePoint(x3, y3 + gridGap);
                Broadcast.AddPolyLineTerminus(x3, y4);
            }
            // Corner stubs are two-segment L shapes in the corner squares. For example, top-left
            // is (0,17)→(17,17)→(17,0). Each piece ends with a terminus point before the next
            // piece begins.
            if (topLeft)
            {
                Broadcast.AddPolyLinePoint(x1, y2 - gridGap);
                Broadcast.AddPolyLinePoint(x2 - gridGap, y2 - gridGap);
                Broadcast.AddPolyLineTerminus(x2 - gridGap, y1);
            }
            if (topRight)
            {
                Broadcast.AddPolyLinePoint(x4, y2 - gridGap);
                Broadcast.AddPolyLinePoint(x3 + gridGap, y2 - gridGap);
                Broadcast.AddPolyLineTerminus(x3 + gridGap, y1);
            }
            if (bottomRight)
            {
                Broadcast.AddPolyLinePoint(x4, y3 + gridGap);
                Broadcast.AddPolyLinePoint(x3 + gridGap, y3 + gridGap);
                Broadcast.AddPolyLineTerminus(x3 + gridGap, y4);
            }
            if (bottomLeft)
            {
                Broadcast.AddPolyLinePoint(x1, y3 + gridGap);
                Broadcast.AddPolyLinePoint(x2 - gridGap, y3 + gridGap);
                Broadcast.AddPolyLineTerminus(x2 - gridGap, y4);
            }

            // When no flag is set, only the black frame is drawn.
            Broadcast.EndPolyLine();

            Broadcast.DebugName = "gridLines";

            AddMainEntryCall(Broadcast);
        }
    }
}
