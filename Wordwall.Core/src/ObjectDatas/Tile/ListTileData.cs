/*
 * List tile data that tracks three positions: initial, current and correct. These let a tile be
 * marked right or wrong, restarted to where it began, or revealed in its correct place. The
 * primary glyph carries the mark, with Collapsed meaning unmarked. Swap exchanges only positions
 * with another list tile, which can change IsCorrect and IsAnswered for both tiles.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class ListTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData
    {
        private FaceEnum initialFaceShown;

        public ListTileData(
            Item item,
            int initialPosition,
            int correctPosition,
            FaceEnum frontOrBack,
            TileShapeEnum tileShape)
        {
            // The palette index follows the initial position and Swap never changes it, so a tile
            // keeps its colour when it moves.
            PaletteIndex = initialPosition;
            PrimaryText = item.Text;
            Shape = tileShape;
            Position = initialPosition;
            InitialPosition = initialPosition;
            CorrectPosition = correctPosition;
            PaletteIndex = initialPosition;
            PrimaryImage = item.Image;

            FaceShown = initialFaceShown = frontOrBack;
        }

        /// <summary>
        /// Marking order follows the current position, not the initial one.
        /// </summary>
        public int MarkingOrder
        {
            get
            {
                return Position;
            }
        }

        public int InitialPosition { get; set; }

        public int Position { get; set; }

        public int CorrectPosition { get; set; }

        /// <summary>
        /// The zoom group also follows the current position, so swapping moves a tile into its
        /// partner's group.
        /// </summary>
        public override int? ZoomGroup
        {
            get
            {
                return Position;
            }
        }

        /// <summary>
        /// Is the tile's current position correct?
        /// </summary>
        public bool IsCorrect { get { return Position == CorrectPosition; } }

        public bool IsMarked
        {
            get
            {
                return PrimaryGlyph != GlyphEnum.Collapsed;
            }
        }

        public override bool Swap(TileData otherTile)
        {
            // Throws InvalidCastException when the other tile is not a ListTileData.
            var tile = (ListTileData) otherTile;

            int p = Position;
            Position = tile.Position;
            tile.Position = p;
           
            return true;
        }

        #region IMarkableTileData Implementation

        /// <summary>
        /// Is the tile's position different to its initial position?
        /// </summary>
        public bool IsAnswered { get { return InitialPosition != Position; } }

        public void Restart()
        {
            // Clears the mark, moves the tile back to its initial position and restores the
            // starting face.
            PrimaryGlyph = GlyphEnum.Collapsed;
            Position = InitialPosition;
            FaceShown = initialFaceShown;
        }

        public bool IsRestartAvailable
        {
            get
            {
                // For example, a tile moved from position 2 to 4 with no glyph can restart,
                // because IsAnswered is then true.
                return PrimaryGlyph != GlyphEnum.Collapsed || IsAnswered || initialFaceShown != FaceShown;
            }
        }

        public void Mark()
        {
            // Decided by the current position: a tile at position 3 whose correct position is 3
            // gets Correct, and at any other position it gets Incorrect.
            PrimaryGlyph = IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect;
        }

        #endregion

        #region IRevealableTileData Implementation

        public void Reveal()
        {
            // Afterwards IsAnswered holds only when the correct position differs from the initial
            // one.
            PrimaryGlyph = GlyphEnum.Correct;
            Position = CorrectPosition;
            FaceShown = FaceEnum.Front;
        }

        public bool IsRevealAvailable
        {
            get
            {
                // Available while the tile sits at its initial position or shows its back; a
                // moved, front-facing tile cannot be revealed.
                return !IsAnswered || FaceShown == FaceEnum.Back;
            }
        }

        #endregion
    }
}
