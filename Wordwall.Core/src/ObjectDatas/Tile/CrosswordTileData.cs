using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A letter tile on a grid for a crossword
    /// </summary>
    public class CrosswordTileData : TileData, IRestartableObjectData, IRevealableTileData
    {
        /// <summary>
        /// Instantiates a CrosswordTileData.
        /// </summary>
        /// <param name="letter">The character that populates this tile.</param>
        /// <param name="x">The column where this tile sits.</param>
        /// <param name="y">The row where this tile sits.</param>
        /// <param name="firstNumber">The number of the answer this tile belongs to, shown on its first letter.</param>
        public CrosswordTileData(char letter, int x, int y, bool isFirstLetter, int firstNumber, int secondNumber, int firstIndex)
        {
            // Double-sided with the number on the front and the letter on the back, so Reveal
            // flips to show the letter.
            this.Sided = SidedEnum.Double;
            this.Shape = TileShapeEnum.Small;
            // Only the first letter of an answer shows its number on the front; other tiles have
            // no front text.
            this.PrimaryText = isFirstLetter ? firstNumber.ToString() : null;
            this.SecondaryText = letter.ToString();
            this.IsFrontColored = false;
            this.IsBackColored = true;
            this.GridX = x;
            this.GridY = y;
            this.FirstNumber = firstNumber;
            this.SecondNumber = secondNumber;
            this.IsFirst = isFirstLetter;
            this.FaceShown = FaceEnum.Front;
            // IsCrossed reads SecondNumber, so it must be assigned before this line; a crossing
            // tile gets -1 instead of its answer's colour.
            this.PaletteIndex = IsCrossed ? -1 : firstIndex;
        }
        /// <summary>
        /// Whether this tile is the site of a crossover.
        /// </summary>
        public bool IsCrossed
        {
            // A second number of 0 means the tile belongs to one answer only.
            get { return this.SecondNumber != 0; }
        }
        /// <summary>
        /// @see <code>CrosswordTileData.CrosswordTileData</code>
        /// </summary>
        public int GridX
        {
            get;
            set;
        }
        /// <summary>
        /// @see <code>CrosswordTileData.CrosswordTileData</code>
        /// </summary>
        public int GridY { get; set; }
        /// <summary>
        /// @see <code>CrosswordTileData.CrosswordTileData</code>
        /// </summary>
        public int FirstNumber { get; set; }
        /// <summary>
        /// @see <code>CrosswordTileData.CrosswordTileData</code>
        /// </summary>
        public int SecondNumber { get; set; }
        /// <summary>
        /// Whether this tile is at the start of its answer.
        /// </summary>
        public bool IsFirst { get; set; }

        /// <summary>
        /// @see IRestartableObjectData.Restart()
        /// </summary>
        public void Restart()
        {
            // Restart and Reveal only flip the face; grid position never changes.
            this.FaceShown = FaceEnum.Front;
        }
        /// <summary>
        /// @see IRestartableObjectData.IsRestartAvailable
        /// </summary>
        public bool IsRestartAvailable
        {
            get { return this.FaceShown == FaceEnum.Back; }
        }
        /// <summary>
        /// @see IRevealableTileData.Reveal()
        /// </summary>
        public void Reveal()
        {
            this.FaceShown = FaceEnum.Back;
        }
        /// <summary>
        /// @see IRevealableTileData.IsRevealAvailable
        /// </summary>
        public bool IsRevealAvailable
        {
            get { return this.FaceShown == FaceEnum.Front; }
        }
    }
}
