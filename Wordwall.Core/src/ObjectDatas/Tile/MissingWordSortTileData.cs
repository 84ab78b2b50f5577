using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A missing word that starts in the unsorted area and is dragged into a gap of the text. It
    /// is correct in the gap of its own markup word. Position -1 means not in a gap.
    /// </summary>
    public class MissingWordSortTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, IAnswerableTileData, IIsUnsortedObjectData
    {
        private readonly int initialUnsortedPosition;

        public MissingWordSortTileData(string word, int shufflePosition, int markupIndex, int allIndex)
        {
            PrimaryText = word;
            Shape = TileShapeEnum.Letterbox;
            FaceShown = FaceEnum.Front;
            // The colour follows the word's own markup index and is not changed by moves.
            PaletteIndex = markupIndex;
            CorrectWordIndex = markupIndex;
            CorrectPositionWithinSentence = allIndex;
            initialUnsortedPosition = shufflePosition;
            MoveToUnsorted();
        }

        public bool IsUnsorted { get; set; }

        public int UnsortedPosition { get; set; }

        public int PositionWithinSentence { get; set; }

        public int WordIndex { get; set; }

        public int CorrectWordIndex { get; private set; }

        public int CorrectPositionWithinSentence { get; private set; }

        private void MoveToUnsorted()
        {
            IsUnsorted = true;
            UnsortedPosition = initialUnsortedPosition;
            PositionWithinSentence = -1;
            WordIndex = -1;
        }

        /// <summary>
        /// Trades every placement field with the other tile.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var other = (MissingWordSortTileData)otherTile;

            var isUnsorted = other.IsUnsorted;
            var unsortedPosition = other.UnsortedPosition;
            var positionWithinSentence = other.PositionWithinSentence;
            var wordIndex = other.WordIndex;

            other.IsUnsorted = IsUnsorted;
            other.UnsortedPosition = UnsortedPosition;
            other.PositionWithinSentence = PositionWithinSentence;
            other.WordIndex = WordIndex;

            IsUnsorted = isUnsorted;
            UnsortedPosition = unsortedPosition;
            PositionWithinSentence = positionWithinSentence;
            WordIndex = wordIndex;
            return true;
        }

        #region IMarkableTileData Members

        public int MarkingOrder
        {
            get { return CorrectPositionWithinSentence; }
        }

        public bool IsCorrect
        {
            get { return !IsUnsorted && WordIndex == CorrectWordIndex; }
        }

        public bool IsAnswered
        {
            get { return !IsUnsorted; }
        }

        public bool IsMarked
        {
            get { return PrimaryGlyph != GlyphEnum.Collapsed; }
        }

        /// <summary>
        /// A tile back in the unsorted area loses its mark.
        /// </summary>
        public void Mark()
        {
            PrimaryGlyph = !IsAnswered ? GlyphEnum.Collapsed : (IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect);
        }

        #endregion

        public void Reveal()
        {
            IsUnsorted = false;
            UnsortedPosition = -1;
            WordIndex = CorrectWordIndex;
            PositionWithinSentence = CorrectPositionWithinSentence;
            PrimaryGlyph = GlyphEnum.Correct;
            FaceShown = FaceEnum.Front;
        }

        public bool IsRevealAvailable
        {
            get { return !IsCorrect; }
        }

        public void Restart()
        {
            PrimaryGlyph = GlyphEnum.Collapsed;
            MoveToUnsorted();
        }

        public bool IsRestartAvailable
        {
            get { return IsAnswered || IsMarked; }
        }

        /// <summary>
        /// A pupil's answer is the index of the gap (markup word) the tile was put in.
        /// </summary>
        public bool IsAnswerCorrect(int answer)
        {
            return answer == CorrectWordIndex;
        }
    }
}
