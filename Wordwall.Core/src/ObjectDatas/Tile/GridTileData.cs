/*
 * Square grid tile data that remembers the face it was created on, so that restart and reveal can
 * act relative to that starting face. One constructor builds from an Item and takes the item's
 * second text and image only when the tile is double-sided. A second builds a double-sided tile
 * from explicit front and back content, and a third builds a single-sided tile from front content
 * alone. Swap exchanges only positions with another grid tile, leaving faces and content where
 * they are.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class GridTileData : TileData, IRestartableObjectData, IRevealableTileData, IPositionTileData
    {
        /// <summary>
        /// Set once in every constructor; Restart, IsRestartAvailable, Reveal and IsRevealAvailable
        /// all compare against it.
        /// </summary>
        private readonly FaceEnum initialFaceShown;

        public GridTileData(
            Item item,
            int position,
            FaceEnum frontOrBack,
            SidedEnum sided)
        {
            PrimaryText = item.Text;
            Shape = TileShapeEnum.Square;
            PrimaryImage = item.Image;
            PaletteIndex = null;

            FaceShown = initialFaceShown = frontOrBack;
            Position = position;
            Sided = sided;

            // Only the double-sided Item case copies the second text and image and sets
            // IsBackColored; the explicit double-sided constructor leaves IsBackColored unset.
            if (sided == SidedEnum.Double)
            {
                SecondaryText = item.Text1;
                SecondaryImage = item.Image1;
                IsBackColored = true;
            }
        }

        public GridTileData(string frontText,  string backText, IImageResource frontImage,IImageResource backImage, int position, FaceEnum frontOrBack)
        {
            PrimaryText = frontText;
            PrimaryImage =  frontImage;
            Shape = TileShapeEnum.Square;
            PaletteIndex = null;

            FaceShown = initialFaceShown = frontOrBack;
            Position = position;
            Sided = SidedEnum.Double;
            SecondaryText = backText;
            SecondaryImage = backImage;
        }

        public GridTileData(string frontText, IImageResource frontImage, int position, FaceEnum frontOrBack)
        {
            PrimaryText = frontText;
            PrimaryImage = frontImage;
            Shape = TileShapeEnum.Square;
            PaletteIndex = null;

            FaceShown = initialFaceShown = frontOrBack;
            Position = position;
            Sided = SidedEnum.Single;
        }

        public int Position { get; set; }

        public override bool Swap(TileData otherTile)
        {
            // Throws InvalidCastException when the other tile is not a GridTileData, so a swap
            // only works between grid tiles.
            var tile = (GridTileData)otherTile;

            int p = Position;
            Position = tile.Position;
            tile.Position = p;
            
            return true;
        }

        #region IRestartableObjectData Implementation

        public void Restart()
        {
            // Restores the starting face and clears both elimination and highlight, leaving
            // Position as it currently is.
            FaceShown = initialFaceShown;
            IsEliminated = false;
            IsHighlighted = false;
        }

        public bool IsRestartAvailable
        {
            get
            {
                // For example, a tile built on Back that now shows Front can restart, whereas an
                // untouched tile that is not eliminated cannot.
                return initialFaceShown != FaceShown || IsEliminated;
            }
        }

        #endregion

        #region IRevealableTileData Implementation

        public void Reveal()
        {
            // Always shows the face opposite the starting one, so calling it twice still gives
            // that same face; for example, a tile built on Back shows Front.
            FaceShown = initialFaceShown == FaceEnum.Back ? FaceEnum.Front : FaceEnum.Back;
            IsEliminated = false;
        }

        public bool IsRevealAvailable
        {
            get
            {
                // Available while the tile still shows its starting face or is eliminated; after
                // Reveal, with elimination cleared, it becomes false.
                return FaceShown == initialFaceShown || IsEliminated;
            }
        }
        #endregion
    }
}
