/*
 * Holds the mutable sketch tool state: whether the eraser is on and which width and colour are
 * selected, kept as plain integer indexes with no range checks here.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Sketch
{
    internal class SketchSettings
    {
        public bool IsEraserMode { get; set; }
        public int WidthIndex { get; set; }
        public int ColourIndex { get; set; }
    }
}
