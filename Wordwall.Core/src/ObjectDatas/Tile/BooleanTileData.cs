/*
 * Tile whose answer is true, false or not yet set, with matching text shown above its content and
 * a correctness glyph once marked. Setting CurrentValue refreshes the text and, if the tile is
 * already marked, its glyph. The tile counts as marked whenever its glyph is anything but Hidden.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class BooleanTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData
    {
        private const string undeterminedText = "-";

        private bool? currentValue;
        private readonly string trueText;
        private readonly string falseText;

        public BooleanTileData(Item item, int rowIndex, bool correctAnswer, string trueText, string falseText, int? paletteIndex = null)
        {
            PrimaryText = item.Text;
            Shape = TileShapeEnum.Square;
            PrimaryImage = item.Image;
            PaletteIndex = paletteIndex;
            FaceShown = Enumerations.FaceEnum.Front;
            CorrectAnswer = correctAnswer;
            CurrentValue = null;
            RowIndex = rowIndex;
            this.trueText = trueText;
            this.falseText = falseText;
            PrimaryTopText = undeterminedText;
            PrimaryGlyph = GlyphEnum.Hidden;
        }

        public bool CorrectAnswer { get; private set; }

        public bool? CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
                PrimaryTopText = value == null ? undeterminedText : (value == true ? trueText : falseText);
                // Re-marking only a tile that is already marked keeps its glyph in step with the
                // new value, and leaves unmarked tiles hidden.
                if (IsMarked)
                {
                    Mark();
                }
            }
        }

        public int RowIndex { get; set; }

        public override int? ZoomGroup
        {
            get
            {
                return RowIndex;
            }
        }

        public void Restart()
        {
            // The setter already restores the dash text and, for a marked tile, the hidden glyph.
            // The explicit assignments leave every tile unanswered and unmarked.
            CurrentValue = null;
            PrimaryGlyph = GlyphEnum.Hidden;
            PrimaryTopText = undeterminedText;
        }

        public bool IsRestartAvailable
        {
            get
            {
                return CurrentValue != null;
            }
        }

        public void Reveal()
        {
            // The setter updates the text. Mark then shows Correct, because the value now equals
            // CorrectAnswer.
            CurrentValue = CorrectAnswer;
            PrimaryTopText = CorrectAnswer ? trueText : falseText;
            Mark();
        }

        public bool IsRevealAvailable
        {
            get
            {
                // A marked tile cannot be revealed, even when its answer is wrong.
                return !IsMarked;
            }
        }

        public int MarkingOrder { get { return RowIndex; } }

        /// <summary>
        /// Example: CorrectAnswer false with CurrentValue false gives true, and CurrentValue null
        /// gives false.
        /// </summary>
        public bool IsCorrect { get { return CurrentValue == CorrectAnswer && CurrentValue != null; } }

        public bool IsAnswered { get { return CurrentValue != null; } }

        public bool IsMarked { get { return PrimaryGlyph != GlyphEnum.Hidden; } }

        /// <summary>
        /// An unanswered tile gets the hidden glyph rather than wrong, so it stays unmarked.
        /// </summary>
        public void Mark() { PrimaryGlyph = IsAnswered ? (IsCorrect ? GlyphEnum.Correct : GlyphEnum.Incorrect) : GlyphEnum.Hidden; }
    }
}
