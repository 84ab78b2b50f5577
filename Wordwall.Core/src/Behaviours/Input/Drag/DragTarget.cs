/*
 * Describes one object under a dragged tile, with a size and a position, for the drag handlers.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    public class DragTarget
    {
        public ObjectData Object { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
