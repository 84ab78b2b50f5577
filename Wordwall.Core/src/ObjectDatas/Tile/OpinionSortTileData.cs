/*
 * Holds one tile of an opinion sort. It starts in the unsorted list at UnsortedPosition and is
 * moved into a Row at PositionOnScale; -1 means "not placed". AveragePositionOnScale is set from
 * outside and controls Reveal. With an average, Reveal moves the tile out of the unsorted list.
 * Without one, it puts the tile back in its starting slot. Nothing here is ever marked correct or
 * wrong.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class OpinionSortTileData : TileData, IRestartableObjectData, IRevealableTileData, IIsUnsortedObjectData
    {
        public OpinionSortTileData(Item item, int initialUnsortedPosition, TileShapeEnum shape)
        {
            PrimaryText = item.Text;
            Shape = shape;
            Row = -1;
            IsUnsorted = true;
            PositionOnScale = -1;
            // No average exists until one is assigned, and until then IsRevealAvailable stays
            // false.
            AveragePositionOnScale = null;
            InitialUnsortedPosition = UnsortedPosition = initialUnsortedPosition;
            // The palette comes from the starting slot, so the tile keeps its colour when it
            // moves.
            PaletteIndex = initialUnsortedPosition;
            PrimaryImage = item.Image;
            FaceShown = FaceEnum.Front;
        }

        public bool IsUnsorted { get; set; }

        public int InitialUnsortedPosition { get; set; }

        public int UnsortedPosition { get; set; }

        public int PositionOnScale { get; set; }

        public double? AveragePositionOnScale { get; set; }

        public int Row { get; set; }

        /// <summary>
        /// Unsorted tiles belong to no zoom group; placed tiles are grouped by Row.
        /// </summary>
        public override int? ZoomGroup
        {
            get
            {
                return IsUnsorted ? (int?)null : Row;
            }
        }

        /// <summary>
        /// Trades every placement field. The average stays with the tile, as it is its item's own
        /// rating.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            // The cast throws InvalidCastException if the other tile is not an
            // OpinionSortTileData.
            var otherOpinionSortTile = (OpinionSortTileData)otherTile;

            var position = this.PositionOnScale;
            this.PositionOnScale = otherOpinionSortTile.PositionOnScale;
            otherOpinionSortTile.PositionOnScale = position;

            var row = this.Row;
            this.Row = otherOpinionSortTile.Row;
            otherOpinionSortTile.Row = row;

            var unsorted = this.UnsortedPosition;
            this.UnsortedPosition = otherOpinionSortTile.UnsortedPosition;
            otherOpinionSortTile.UnsortedPosition = unsorted;

            var isUnsorted = this.IsUnsorted;
            this.IsUnsorted = otherOpinionSortTile.IsUnsorted;
            otherOpinionSortTile.IsUnsorted = isUnsorted;

            return true;
        }

        #region IRestartableObjectData Members
        /// <summary>
        /// Puts the tile back in its starting unsorted slot and face up. AveragePositionOnScale is
        /// kept.
        /// </summary>
        public void Restart()
        {
            PrimaryGlyph = GlyphEnum.Collapsed;

            IsUnsorted = true;
            UnsortedPosition = InitialUnsortedPosition;
            PositionOnScale = -1;
            Row = -1;
            FaceShown = FaceEnum.Front;
        }

        public bool IsRestartAvailable
        {
            get { return !IsUnsorted; }
        }
        #endregion

        #region IRevealableTileData Members
        /// <summary>
        /// With an average, the tile becomes sorted into the row whose index equals its
        /// InitialUnsortedPosition, and PositionOnScale is left unchanged. Without an average, it
        /// returns to its starting unsorted slot.
        /// </summary>
        public void Reveal()
        {
            if (AveragePositionOnScale != null)
            {
                Row = InitialUnsortedPosition;
                IsUnsorted = false;
            }
            else
            {
                IsUnsorted = true;
                UnsortedPosition = InitialUnsortedPosition;
            }
        }

        /// <summary>
        /// Reveal is offered only for unsorted tiles that have an average.
        /// </summary>
        public bool IsRevealAvailable
        {
            get { return AveragePositionOnScale != null && IsUnsorted; }
        }
        #endregion
    }
}
