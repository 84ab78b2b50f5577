/*
 * A letter cell in a wordsearch grid. The first constructor builds a letter that belongs to a
 * word, uses the word index as palette and repeats the letter on the back. The second builds a
 * filler letter with word index -1 and no back text. Reveal flips word letters to the back and, in
 * MoveOffToTheSide mode, also marks them removed; Restart undoes both.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class WordsearchTileData : TileData, IRestartableObjectData, IRevealableTileData
    {
        /// <summary>
        /// Set only by the word-letter constructor. Filler tiles keep the default, but Reveal
        /// ignores them because IsPartOfWord is false.
        /// </summary>
        private readonly WordsearchRevealEnum revealType;

        public WordsearchTileData(char letter, int x, int y, int letterIndex, int wordIndex, WordsearchRevealEnum revealType)
        {
		    PrimaryText = letter.ToString();
			SecondaryText = PrimaryText;
            GridX = x;
            GridY = y;
            LetterIndex = letterIndex;
            WordIndex = wordIndex;
            Shape = TileShapeEnum.Small;
            IsFrontColored = false;
            IsBackColored  = true;
            PaletteIndex = wordIndex;
            Sided = SidedEnum.Double;
            FaceShown = FaceEnum.Front;
            IsPartOfWord = true;

            this.revealType = revealType;
        }

        public WordsearchTileData(char letter, int x, int y, int letterIndex)
        {
		    PrimaryText = letter.ToString();
			SecondaryText = null;
            GridX = x;
            GridY = y;
            LetterIndex = letterIndex;
            WordIndex = -1;
            IsPartOfWord = false;
            Shape = TileShapeEnum.Small;
            IsFrontColored = false;
            IsBackColored = true;
            PaletteIndex = -1;
            Sided = SidedEnum.Double;
            FaceShown = FaceEnum.Front;
        }

        public int GridX { get; set; }

        public int GridY { get; set; }

        public int LetterIndex { get; set; }

        public int WordIndex { get; set; }

        public bool IsRemoved { get; set; }
 
        public bool IsPartOfWord { get; set; }


        
        public void Restart()
        {
            IsRemoved = false;
            FaceShown = FaceEnum.Front;
        }

        /// <summary>
        /// Available after either reveal effect, whether the tile was flipped or removed.
        /// </summary>
        public bool IsRestartAvailable => IsRemoved || FaceShown == FaceEnum.Back;

        public void Reveal()
        {
            // Filler letters are never revealed, which matches IsRevealAvailable being false for
            // them.
            if (IsPartOfWord)
            {
                if (revealType == WordsearchRevealEnum.MoveOffToTheSide)
                    IsRemoved = true;
                FaceShown = FaceEnum.Back;
            }
        }

        /// <summary>
        /// False once the tile shows its back, so a revealed letter is not offered again until
        /// Restart.
        /// </summary>
        public bool IsRevealAvailable => IsPartOfWord && FaceShown == FaceEnum.Front;
    }
}
