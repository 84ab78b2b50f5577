using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A tile shown on a grid in Word Find.
    /// </summary>
    public class WordFinderTileData : TileData, IInteractiveObjectData
    {
        /// <summary>
        /// Instantiates a WordFinderTileData.
        /// </summary>
        /// <param name="primaryText">Text shown in upper case on this tile.</param>
        /// <param name="type">Which colour and behaviour determines the tile.</param>
        /// <param name="paletteIndex"><code>null</code> or the colour as chosen by the teacher.</param>
        public WordFinderTileData(string primaryText, WordFinderEnum type, int? paletteIndex = null, int x = 0, int y = 0)
        {
            this.PaletteIndex = paletteIndex;
            this.Type = type;
            // Text is stored upper-cased; a null primaryText throws here.
            this.PrimaryText = primaryText.ToUpper();
            this.X = x;
            this.Y = y;
            // Only Solution tiles get the big shape; every other type is drawn as a letterbox.
            if (type == WordFinderEnum.Solution)
            {
                Shape = TileShapeEnum.Big;
            }
            else
            {
                Shape = TileShapeEnum.Letterbox;
            }
        }
        /// <summary>
        /// @see <code>WordFinderTileData.WordFinderTileData</code>
        /// </summary>
        public WordFinderEnum Type
        {
            get;
            set;
        }
        /// <summary>
        /// Whether this tile is part of the answer to be found, or not.
        /// </summary>
        public bool IsPartOfAnswer
        {
            get;
            private set;
        }
        /// <summary>
        /// An arbitrary number with which a user can sort multiple tile into linear answers.
        /// </summary>
        public int? PositionInAnswer
        {
            get;
            private set;
        }
      
        /// <summary>
        /// which grid-cell does this tile occupy
        /// </summary>
        public int X { get; private set; }
      
        /// <summary>
        /// which grid-cell does this tile occupy
        /// </summary>
        public int Y { get; private set; }

        /// <summary>
        /// @see IInteractiveObjectData.RemoveFromAnswer
        /// </summary>
        public void RemoveFromAnswer()
        {
            // Clears both flags together so a tile outside the answer never keeps a stale
            // position.
            this.IsPartOfAnswer = false;
            this.PositionInAnswer = null;
        }
        /// <summary>
        /// @see IInteractiveObjectData.PlaceIntoAnswer
        /// </summary>
        public void PlaceIntoAnswer(int positionInAnswer)
        {
            this.IsPartOfAnswer = true;
            this.PositionInAnswer = positionInAnswer;
        }
        /// <summary>
        /// @see TileData.Swap.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            // Only the grid cell is exchanged; type, text and answer state stay with each tile.
            var tileData = (WordFinderTileData)otherTile;
            int tempX = X, tempY = Y;
            X = tileData.X;
            Y = tileData.Y;
            tileData.X = tempX;
            tileData.Y = tempY;
            return true;
        }
        /// <summary>
        /// @see IInteractiveObjectData.IsInteractive
        /// </summary>
        public bool IsInteractive
        {
            get
            {
                // Plain letter tiles do not respond to interaction; every other type does.
                return Type != WordFinderEnum.LetterTile;
            }
        }
    }
}
