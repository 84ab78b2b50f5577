using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A true/false tile that pops up at one of the whack positions; tapping it (whacking) answers
    /// true. It starts hidden, which the view shows as eliminated.
    /// </summary>
    public class BooleanWhackTileData : BooleanTileData
    {
        private readonly string trueText;
        private readonly string falseText;

        public BooleanWhackTileData(Item item, int rowIndex, bool correctAnswer, string trueText, string falseText, int? paletteIndex = null)
            : base(item, rowIndex, correctAnswer, trueText, falseText, paletteIndex)
        {
            this.trueText = trueText;
            this.falseText = falseText;
            MakeInvisible();
        }

        public bool IsVisible { get; private set; }

        public bool IsWhacked { get; private set; }

        /// <summary>
        /// The whack position the tile shows at while visible.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// The text of the tile's correct answer.
        /// </summary>
        public string TrueOrFalse
        {
            get { return CorrectAnswer ? trueText : falseText; }
        }

        /// <summary>
        /// Answers true and marks the tile. Returns whether that was the correct answer.
        /// </summary>
        public bool Whack()
        {
            IsWhacked = true;
            CurrentValue = true;
            Mark();
            return IsCorrect;
        }

        public void MakeVisible(int position)
        {
            Position = position;
            IsVisible = true;
            IsEliminated = false;
        }

        public void MakeInvisible()
        {
            IsVisible = false;
            IsEliminated = true;
        }
    }
}
