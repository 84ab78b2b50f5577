/*
 * Holds one character tile of a guess-the-word phrase. Only letters can be interacted with; spaces
 * and punctuation stay in place. Single-sided tiles are solved by swapping letters within a word
 * until each one stands on a position in correctPositions. Double-sided tiles are solved by
 * flipping them to the front. startingPosition is set only by SaveStartingPosition, so it must be
 * called once the letters are laid out. Until then it is 0, and IsAnswered, IsRestartAvailable and
 * Restart all compare against that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class GuessTheWordTileData : TileData, IMarkableTileData, IRestartableObjectData, IRevealableTileData, IInteractiveObjectData
    {
        /// <summary>
        /// Maps each position where this letter counts as correct to the tile that started there.
        /// It begins with the tile's own position, and AddMatchingTile adds the positions of
        /// identical letters.
        /// </summary>
        private readonly Dictionary<int, GuessTheWordTileData> correctPositions;

        private int startingPosition;

        /// <summary>
        /// Stays null unless the constructor receives a value, so Mark then sets PaletteIndex to
        /// null when the tile is on a correct position.
        /// </summary>
        private int? correctPaletteIndex;
        private int? startingPaletteIndex;

        public GuessTheWordTileData(SidedEnum sided, char letter, int startingPosition, string clue, int? paletteIndex, int wordIndex, int? correctPaletteIndex = null)
        {
            Shape = TileShapeEnum.Big;
            FaceShown = FaceEnum.Back;
            PrimaryText = letter.ToString();
            SecondaryText = clue;
            PaletteIndex = paletteIndex;
            CurrentPosition = startingPosition;

            // Seeded with the position given at construction, before any swap, so that position
            // always counts as correct.
            correctPositions = new Dictionary<int, GuessTheWordTileData> { { CurrentPosition, this } };
            Sided = sided;

            if (sided == SidedEnum.Double)
            {
                FaceShown = FaceEnum.Back;
            }
            else
            {
                FaceShown = FaceEnum.Front;
            }

            // A space keeps the face chosen above. Punctuation is forced to the front and uses
            // palette -1, whatever the sided setting.
            if (letter == ' ')
            {
                Type = GuessTheWordTileEnum.Space;
            }
            else if (Char.IsPunctuation(letter))
            {
                Type = GuessTheWordTileEnum.Punctuation;
                FaceShown = FaceEnum.Front;
                PaletteIndex = -1;
            }
            else
            {
                Type = GuessTheWordTileEnum.Letter;
            }

            if (correctPaletteIndex.HasValue)
                this.correctPaletteIndex = correctPaletteIndex;

            WordIndex = wordIndex;
            startingPaletteIndex = paletteIndex;
        }

        public int WordIndex { get; private set; }

        public GuessTheWordTileEnum Type { get; private set; }

        public bool IsInteractive
        {
            get { return Type == GuessTheWordTileEnum.Letter; }
        }

        /// <summary>
        /// Lets duplicate letters use each other's slots. Example: in "LOOK" the O at 1 and the O
        /// at 2 add each other, so either O is correct at 1 or 2. A tile already in the map is
        /// skipped. A different tile whose position is already a key makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public void AddMatchingTile(GuessTheWordTileData matchingTile)
        {
            if (!correctPositions.ContainsValue(matchingTile))
                correctPositions.Add(matchingTile.CurrentPosition, matchingTile);
        }

        public int CurrentPosition { get; set; }

        /// <summary>
        /// Double-sided tiles only flip back. Single-sided tiles return to the saved start and are
        /// re-marked. The palette reset on the last line then overrides whatever Mark set.
        /// </summary>
        public void Restart()
        {
            if (Sided == SidedEnum.Double)
            {
                FaceShown = FaceEnum.Back;
            }
            else
            {
                CurrentPosition = startingPosition;
                Mark();
            }
            PaletteIndex = startingPaletteIndex;
        }

        public bool IsRestartAvailable
        {
            get
            {
                if (Type != GuessTheWordTileEnum.Letter)
                    return false;
                if (Sided != SidedEnum.Double)
                    return CurrentPosition != startingPosition;
                return FaceShown == FaceEnum.Front;
            }
        }

        /// <summary>
        /// A wrong single-sided tile jumps to the first key of correctPositions. This changes only
        /// its own CurrentPosition; the tile at that position is not moved. Mark then recolours it.
        /// </summary>
        public void Reveal()
        {
            if (Sided == SidedEnum.Double)
            {
                FaceShown = FaceEnum.Front;
            }
            else
            {
                if (!IsCorrect)
                    CurrentPosition = correctPositions.Keys.First();
                Mark();
            }

        }

        public bool IsRevealAvailable
        {
            get
            {
                if (Type != GuessTheWordTileEnum.Letter)
                    return false;
                if (Sided != SidedEnum.Double)
                    return !IsCorrect;
                return FaceShown == FaceEnum.Back;
            }
        }

        public void SaveStartingPosition()
        {
            startingPosition = CurrentPosition;
        }

        public bool IsCorrectPosition(int position)
        {
            return correctPositions.ContainsKey(position);
        }

        /// <summary>
        /// A false return leaves both tiles unchanged. The casts throw InvalidCastException if
        /// tileIn is not a GuessTheWordTileData.
        /// </summary>
        public override bool Swap(TileData tileIn)
        {
            /* only allow swaps within the same word */
            if (((GuessTheWordTileData)tileIn).WordIndex != WordIndex)
                return false;

            var position = CurrentPosition;
            CurrentPosition = ((GuessTheWordTileData)tileIn).CurrentPosition;
            ((GuessTheWordTileData)tileIn).CurrentPosition = position;
            return true;
        }

        #region IMarkableTileData Members

        public int MarkingOrder
        {
            get { return 0; }
        }

        public bool IsCorrect
        {
            get { return correctPositions.ContainsKey(CurrentPosition); }
        }

        /// <summary>
        /// A tile that returns to its saved start counts as unanswered again.
        /// </summary>
        public bool IsAnswered
        {
            get { return CurrentPosition != startingPosition; }
        }

        public bool IsMarked
        {
            get { return false; }
        }

        /// <summary>
        /// The correct colour is used on any position in correctPositions; otherwise the starting
        /// colour is used.
        /// </summary>
        public void Mark()
        {
            PaletteIndex = correctPositions.ContainsKey(CurrentPosition) ? correctPaletteIndex : startingPaletteIndex;
        }

        #endregion

        /// <summary>
        /// Letters of the same word share a zoom group.
        /// </summary>
        public override int? ZoomGroup
        {
            get
            {
                return WordIndex;
            }
        }
    }
}
