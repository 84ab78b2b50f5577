/*
 * Makes a feed tile display a drawing: the feed item's line data is converted into stroke lines
 * during construction, and the sketch is locked.
 */
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Interface.Sketch;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile {
    public class SketchFeedTileData : FeedTileData, ISketchObjectData {
        public SketchFeedTileData(FeedItem item, int position, int? paletteIndex = null)
            : base(item, position, paletteIndex) {
            // item.ImageData must be a List<Line>; any other type makes the cast throw.
            Strokes = ConvertLinesToStrokes((List<Line>) item.ImageData);
            IsSketchLocked = true;
        }

        /// <summary>
        /// Each line becomes one stroke with the same width and colour indices, and its points are
        /// added in order, so stroke order matches line order.
        /// </summary>
        private static List<StrokeLine> ConvertLinesToStrokes(List<Line> lines) {
            List<StrokeLine> strokes = new List<StrokeLine>();
            foreach (Line line in lines) {
                StrokeLine stroke = new StrokeLine();
                stroke.WidthIndex = line.Width;
                stroke.ColourIndex = line.Colour;
                foreach (Point point in line.Points) {
                    stroke.Add(point.X, point.Y);
                }
                strokes.Add(stroke);
            }
            return strokes;
        }

        #region ISketchObjectData Members

        public override ObjectStyleEnum Style {
            get { return ObjectStyleEnum.SketchTile; }
        }

        public List<StrokeLine> Strokes { get; set; }

        public bool IsSketchLocked { get; set; }

        public int WidthIndex { get; set; }

        public int ColourIndex { get; set; }

        public bool IsEraserMode { get; set; }

        #endregion
    }
}
