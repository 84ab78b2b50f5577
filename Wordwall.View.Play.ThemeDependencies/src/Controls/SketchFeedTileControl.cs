/*
 * Sketch tile control for feed sketch data; all behaviour comes from SketchTileControl.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class SketchFeedTileControl : SketchTileControl
    {
        public SketchFeedTileControl(SketchFeedTileData data)
            : base(data)
        {
        }
    }
}
