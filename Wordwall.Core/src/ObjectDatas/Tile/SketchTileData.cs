/*
 * Base for tiles that can be drawn on: each starts with an empty, non-null list of strokes, and
 * the sketch fields are plain settable state of that one tile.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A tile that can be drawn on. It starts with no strokes.
    /// </summary>
    public abstract class SketchTileData : TileData, ISketchObjectData
    {
        protected SketchTileData()
        {
            Strokes = new List<StrokeLine>();
        }

        /// <summary>
        /// Replaces TileData's pick between single and double tile style, so Sided does not change
        /// how a sketch tile is drawn.
        /// </summary>
        public override ObjectStyleEnum Style
        {
            get { return ObjectStyleEnum.SketchTile; }
        }

        #region ISketchObjectData Members

        public List<StrokeLine> Strokes { get; set; }

        public bool IsSketchLocked { get; set; }

        public int ColourIndex { get; set; }

        public int WidthIndex { get; set; }

        public bool IsEraserMode { get; set; }

        #endregion
    }
}
