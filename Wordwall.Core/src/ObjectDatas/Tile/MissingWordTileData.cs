/*
 * Holds one word tile that is placed into a gap of a sentence. WordIndex gives the gap the tile
 * sits in, and PositionWithinSentence gives its order. The construction-time word index, face and
 * position are kept in the initial fields. Restart returns to them, and IsAnswered and
 * IsRestartAvailable compare against them. Correctness, marking and IsAnswerCorrect use only the
 * word index.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class MissingWordTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, IAnswerableTileData
    {
        private int initialWordIndex;

        private FaceEnum initialFaceShown;

        private int initialPositionWithinSentence;

        public MissingWordTileData(string text, int wordIndex, int correctWordIndex, int positionWithinSentence, int correctPositionWithinSentence, FaceEnum frontOrBack)
        {
            PrimaryText = text;
            WordIndex = initialWordIndex = wordIndex;
            Shape = TileShapeEnum.Letterbox;
            FaceShown = initialFaceShown = frontOrBack;
            // The palette comes from the starting word index, so the tile keeps its colour when
            // swapped.
            PaletteIndex = wordIndex;
            PositionWithinSentence = initialPositionWithinSentence = positionWithinSentence;
            CorrectWordIndex = correctWordIndex;
            CorrectPositionWithinSentence = correctPositionWithinSentence;
        }

        public int WordIndex { get; set; }

        public int CorrectWordIndex { get; private set; }

        public int PositionWithinSentence { get; set; }

        public int CorrectPositionWithinSentence { get; private set; }

        /// <summary>
        /// Both placement fields are exchanged. Example: this tile at (2, 5) and the other at (7,
        /// 0) become (7, 0) and (2, 5). Glyph and face stay with each tile. The cast throws
        /// InvalidCastException for any other tile type.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var otherMissingWordTile = (MissingWordTileData)otherTile;

            var wordIndex = otherMissingWordTile.WordIndex;
            var positionWithinSentence = otherMissingWordTile.PositionWithinSentence;

            otherMissingWordTile.WordIndex = WordIndex;
            otherMissingWordTile.PositionWithinSentence = PositionWithinSentence;

            WordIndex = wordIndex;
            PositionWithinSentence = positionWithinSentence;
            return true;
        }

        #region IMarkableTileData Members

        /// <summary>
        /// Tiles are marked in sentence order.
        /// </summary>
        public int MarkingOrder
        {
            get { return PositionWithinSentence; }
        }

        public bool IsCorrect
        {
            get { return CorrectWordIndex == WordIndex; }
        }

        /// <summary>
        /// A tile swapped away and then back to its starting index counts as unanswered.
        /// </summary>
        public bool IsAnswered
        {
            get { return WordIndex != initialWordIndex; }
        }

        public bool IsMarked
        {
            get { return PrimaryGlyph != GlyphEnum.Collapsed; }
        }

        /// <summary>
        /// Every call sets Correct or Incorrect, even when the tile is unanswered.
        /// </summary>
        public void Mark()
        {
            PrimaryGlyph = IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect;
        }

        #endregion

        /// <summary>
        /// Also turns the tile face up, so a tile that started face down shows its text.
        /// </summary>
        public void Reveal()
        {
            PrimaryGlyph = GlyphEnum.Correct;
            WordIndex = CorrectWordIndex;
            PositionWithinSentence = CorrectPositionWithinSentence;
            FaceShown = FaceEnum.Front;
        }

        public void Restart()
        {
            PrimaryGlyph = GlyphEnum.Collapsed;
            WordIndex = initialWordIndex;
            PositionWithinSentence = initialPositionWithinSentence;
            FaceShown = initialFaceShown;
        }

        public bool IsRestartAvailable
        {
            get
            {
                // Restart is offered if any of three things holds: a glyph is showing, the tile
                // has moved, or its face differs from the start.
                if (PrimaryGlyph != GlyphEnum.Collapsed) return true;
                if (IsAnswered) return true;
                if (this.initialFaceShown != FaceShown) return true;
                return false;
            }
        }

        /// <summary>
        /// A tile that started face up can always be revealed. One that started face down can be
        /// revealed only while it is still face down.
        /// </summary>
        public bool IsRevealAvailable
        {
            get
            {
                if (initialFaceShown != FaceEnum.Back) return true;
                return (FaceShown == FaceEnum.Back);
            }
        }

        public bool IsAnswerCorrect(int answer)
        {
            return answer == CorrectWordIndex;
        }
    }
}
