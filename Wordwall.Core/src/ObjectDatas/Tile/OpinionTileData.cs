/*
 * Holds one tile placed at a point on an opinion scale within a row. It starts at the position and
 * row given at construction. Swap trades both values between two tiles, and Restart returns the
 * tile to its starting values.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class OpinionTileData : TileData, IRestartableObjectData
    {
        public OpinionTileData(Item item, int initialPosition, int row, TileShapeEnum shape)
        {
            PrimaryText = item.Text;
            Shape = shape;
            Row = initialRow = row;
            InitialPositionOnScale = PositionOnScale = initialPosition;
            // The palette comes from the item's index, so each item keeps its own colour wherever
            // it is placed.
            PaletteIndex = item.Index;
            PrimaryImage = item.Image;
            FaceShown = FaceEnum.Front;
        }

        /// <summary>
        /// Kept only so that Restart and IsRestartAvailable can compare against the starting row.
        /// </summary>
        private readonly int initialRow;

        public int InitialPositionOnScale { get; set; }

        public int PositionOnScale { get; set; }

        public int Row { get; set; }

        public override int? ZoomGroup
        {
            get
            {
                return Row;
            }
        }

        /// <summary>
        /// Example: this tile at position 2 in row 0 and the other at position 4 in row 1 become
        /// 4/1 and 2/0. The cast throws InvalidCastException for any other tile type.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var otherOpinionTile = (OpinionTileData)otherTile;
            var position = this.PositionOnScale;
            this.PositionOnScale = otherOpinionTile.PositionOnScale;
            otherOpinionTile.PositionOnScale = position;
            var row = this.Row;
            this.Row = otherOpinionTile.Row;
            otherOpinionTile.Row = row;
            return true;
        }

        #region IRestartableObjectData Members
        /// <summary>
        /// Resets the scale position and the row.
        /// </summary>
        public void Restart()
        {
            PrimaryGlyph = GlyphEnum.Collapsed;

            PositionOnScale = InitialPositionOnScale;
            Row = initialRow;
        }

        public bool IsRestartAvailable
        {
            // Restart is offered once either the position or the row differs from the start.
            get { return InitialPositionOnScale != PositionOnScale || initialRow != Row; }
        }
        #endregion
    }
}
