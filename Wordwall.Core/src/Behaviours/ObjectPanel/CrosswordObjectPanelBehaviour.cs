/*
 * Generates a crossword from the game's content items and turns it into tiles and clue labels.
 * Each item's text becomes an answer: tags are stripped, the text is split on spaces and the parts
 * are lowercased and joined. The item's second text becomes the clue. MakeSolution makes up to 100
 * randomized placement attempts and keeps the layout with the smallest bounding box. It caches
 * that layout in a static field, keyed by the content text, so Configure and Build reuse the same
 * grid while the content is unchanged. Build must number the words before building tiles and
 * clues, because both read the numbers that ConstructNumbering assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Exceptions;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    class CrosswordObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
    {
        #region Private Classes
        /// <summary>
        /// Working state of one placement attempt. Grid is the full square work area; Columns,
        /// Rows, LetterArea and Size describe the occupied bounding box once CalculateArea has run.
        /// </summary>
        private class CrosswordLayout
        {
            public SmallTile[,] Grid;
            public int GridColumns;
            public int GridRows;
            public int Columns;
            public int Rows;
            public Area LetterArea;
            public List<Word> Words;
            public List<SmallTile> Letters;
            public string Comparison;
            public int Size;
        }

        /// <summary>
        /// One grid cell. FirstIndex is the index of the last word written through the cell, and
        /// SecondIndex the earlier word when two words cross there; both start at -1.
        /// </summary>
        private class SmallTile
        {
            public int FirstIndex;
            public int SecondIndex;
            public Char Letter;
            /// <summary>
            /// Direction of the word that starts on this cell: 0 is across, 1 is down. The
            /// intersection logic in TryCrossword also reads it for cells that do not start a word.
            /// </summary>
            public int Direction;
            public Boolean IsFirst;
            public bool IsCrossed { get { return FirstIndex != -1 && SecondIndex != -1; } }

            public SmallTile()
            {
                FirstIndex = -1;
                SecondIndex = -1;
            }
        }

        private class Word
        {
            public string Answer { get; set; }
            public string Clue { get; set; }
            public Boolean IsPlaced { get; set; }
            public int Number { get; set; }
            public int Direction { get; set; }
            /// <summary>
            /// Lengths of the space-separated parts of the answer text, as produced by ProcessText.
            /// </summary>
            public int[] ClueSizes { private get; set; }
            public string ClueString
            {
                get
                {
                    // Formats as "number) clue (sizes)". For example, answer text "ice cream"
                    // gives sizes 3 and 5, so word 4 with clue "Dessert" becomes "4) Dessert (3,
                    // 5)" before the XML conversion.
                    string output = "(";
                    bool first = true;
                    foreach (int clueSize in ClueSizes)
                    {
                        if (!first)
                            output += ", ";
                        output += clueSize;
                        first = false;
                    }
                    output += ")";
                    return WordwallXmlHelper.ConvertTextToWordwallXml(string.Format("{0}) {1} {2}", Number, Clue, output));
                }
            } 
        }

        private class Area
        {
            public int Left { get; set; }
            public int Right { get; set; }
            public int Top { get; set; }
            public int Bottom { get; set; }
        }
        #endregion
        private const int maxFullRetries = 100;
        private const int maxWordLengthAllowed = 20;
       
        /// <summary>
        /// Static, so the cached layout is shared by every instance and survives between Configure
        /// and Build.
        /// </summary>
        private static CrosswordLayout lastLayout;
        /// <summary>
        /// Flipped on every TryCrossword call, so successive attempts alternate between
        /// longest-first and shortest-first word order.
        /// </summary>
        private bool tryReverse;
        /// <summary>
        /// Maps a word's index in the layout's Words list to its printed clue number. It is filled
        /// by ConstructNumbering and read by BuildGrid.
        /// </summary>
        private int[] indexToNumberLookup;

        #region Unused rule suppressions
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        #endregion
        public void Configure(IObjectPanel panel)
        {
            var crosswordPanel = (ICrosswordObjectPanel) panel;

            // Computes or reuses the layout only to report its bounding-box size to the panel.
            // Build later calls MakeSolution again and gets the same cached layout when the
            // content has not changed.
            MakeSolution();

            crosswordPanel.Columns = lastLayout.Columns;
            crosswordPanel.Rows = lastLayout.Rows;
        }

        public Type ObjectPanelType
        {
            get { return typeof(ICrosswordObjectPanel); }
        }

        #region Unused rule suppressions
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        #endregion
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // Order matters. Numbering fills indexToNumberLookup and each word's Number and
            // Direction, which BuildGrid and BuildClues read.
            MakeSolution();
            ConstructNumbering(lastLayout);
            BuildGrid(lastLayout);
            BuildClues(lastLayout);
        }

        public bool IsTilesVisibleAtStart { get { return false; } }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities
            {
                SmallTile = true, 
                LabelControl = true
            };
        }

        private void MakeSolution()
        {
            // The key joins every item's Text and Text1 on separate lines, so any change to an
            // answer or clue forces a fresh layout.
            string comparison = GetComparisonString(Game.ContentData);
            if (lastLayout != null && comparison.Equals(lastLayout.Comparison))
				return;

            List<Word> wordList = CreateWordList();

            CrosswordLayout bestLayout = null;
            // Each attempt starts from the same Word objects. A successful attempt replaces the
            // best one only if its Size is strictly smaller, so the earliest layout wins a tie.
            for (int retry = 0; retry < maxFullRetries; retry++)
            {
                var layout = new CrosswordLayout { Words = wordList };
                bool isReversed;
                if (TryCrossword(layout, out isReversed))
                {
                    CalculateArea(layout);
                    if (bestLayout == null || layout.Size < bestLayout.Size)
                    {
                        bestLayout = layout;
                        // A reversed attempt numbered its words in reverse list order. The list is
                        // reversed in a copy so that Words[FirstIndex] again names the word
                        // written into each tile.
                        if (isReversed)
                        {
                            layout.Words = new List<Word>(layout.Words);
                            layout.Words.Reverse();
                        }
                    }
                }

				// clean up
				foreach (var word in layout.Words)
				{
					word.IsPlaced = false;
				}
            }

            if (bestLayout == null)
                throw new WordwallGameBuildException();

            lastLayout = bestLayout;
            lastLayout.Comparison = comparison;
        }

        private string GetComparisonString(ContentData data)
        {
            var sb = new StringBuilder();
            foreach (Item item in data.Items)
            {
                sb.AppendLine(item.Text);
                sb.AppendLine(item.Text1);
            }
            return sb.ToString();
        }
        #region Unused rule suppressions
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        #endregion
        protected void DirectionIndexToDirectionVector(int directionIndex, out int directionX, out int directionY)
        {
            // Maps index 0 to a step of one column (across) and index 1 to a step of one row
            // (down); any other index throws.
            switch (directionIndex)
            {
                case 0:
                    {
                        directionX = 1;
                        directionY = 0;
                        break;
                    }
                case 1:
                    {
                        directionX = 0;
                        directionY = 1;
                        break;
                    }
                default:
                    {
                        throw new WordwallGameBuildException();
                    }
            }
        }

        private bool PlaceWord(int wordIndex, string word, int directionIndex, int startX, int startY, CrosswordLayout layout)
        {
            // Only the start needs a lower-bound check. Both directions only step forward, so
            // later letters can only run past the upper edge, which the loop checks.
            if (startX < 0 || startY < 0 || startX >= layout.GridColumns || startY >= layout.GridRows)
                return false;

            int directionX, directionY;
            int curX = startX;
            int curY = startY;
            DirectionIndexToDirectionVector(directionIndex, out directionX, out directionY);

            // check tiles
            {
                for (int letterIndex = 0; letterIndex < word.Length; curX += directionX, curY += directionY, ++letterIndex)
                {
                    char letter = word[letterIndex];

                    if (curX >= layout.GridColumns || curY >= layout.GridRows)
                        return false;

                    // if tile already used, but doesn't match fail
                    if (layout.Grid[curX, curY] != null)
                    {
                        if (!layout.Grid[curX, curY].IsFirst && !layout.Grid[curX, curY].IsCrossed && layout.Grid[curX, curY].Letter == letter)
                        {
							// pass!
							continue;
                        }
                        else
                        {
							return false; // fail
                        }
                    }

                    // The perpendicular neighbours of each new cell must be empty. Going across
                    // (1,0), this checks the cell below (curX, curY+1) and the next check looks
                    // above. Going down, it checks right and then left. Without this, parallel
                    // words would touch and spell unintended words.
                    int compensateDx = curX + directionY;
                    int compensateDy = curY + directionX;
                    if (compensateDx >= 0 && compensateDx < layout.GridColumns && compensateDy >= 0 && compensateDy < layout.GridRows)
                    {
                        // check there isn't an adjacent tile on the same track as the word
                        if (layout.Grid[compensateDx, compensateDy] != null)
                            return false;
                    }

                    int negativeCompensateDx = curX - directionY;
                    int negativeCompensateDy = curY - directionX;
                    if (negativeCompensateDx >= 0 && negativeCompensateDx < layout.GridColumns && negativeCompensateDy >= 0 && negativeCompensateDy < layout.GridRows)
                    {
                        // check there isn't an adjacent tile on the same track as the word
                        if (layout.Grid[negativeCompensateDx, negativeCompensateDy] != null)
                            return false;
                    }

                    // The cell just before the first letter must be empty, or the word would
                    // appear to run on from another word.
                    if (letterIndex == 0)
                    {
                        int negativeDx = curX - directionX;
                        int negativeDy = curY - directionY;
                        if (negativeDx >= 0 && negativeDx < layout.GridColumns && negativeDy >= 0 && negativeDy < layout.GridRows)
                        {
                            // check there isn't a tile immediately outside the start of the word
                            if (layout.Grid[negativeDx, negativeDy] != null)
                                return false;
                        }
                    }

                    if (letterIndex == word.Length - 1)
                    {
                        int positiveDx = curX + directionX;
                        int positiveDy = curY + directionY;
                        if (positiveDx >= 0 && positiveDx < layout.GridColumns && positiveDy >= 0 && positiveDy < layout.GridRows)
                        {
                            // check there isn't a tile immediately outside the end of the word
                            if (layout.Grid[positiveDx, positiveDy] != null)
                                return false;
                        }
                    }
                }
            }

            // place it
            {
                int letterIndex = 0;
                curX = startX;
                curY = startY;
                foreach (char letter in word)
                {
                    SmallTile letterTile;

                    // Second pass, run only after every cell has passed the check, so a rejected
                    // word leaves the grid untouched.
                    if (layout.Grid[curX, curY] == null)
                    {
                        letterTile = new SmallTile();
                        layout.Letters.Add(letterTile);
                        layout.Grid[curX, curY] = letterTile;
                        letterTile.IsFirst = (letterIndex == 0);
                        letterTile.Direction = directionIndex;
                    }
					else
					{
						letterTile = layout.Grid[curX, curY];
						// On a crossing, the earlier word's index moves to SecondIndex and
						// FirstIndex is overwritten below with this word.
						letterTile.SecondIndex = letterTile.FirstIndex;
						if (letterIndex == 0)
						{
							letterTile.IsFirst = true;
							letterTile.Direction = directionIndex;
						}
					}

					letterTile.Letter = letter;
                    letterTile.FirstIndex = wordIndex;

                    curX += directionX;
                    curY += directionY;
                    ++letterIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search of the grid for the given cell object. It returns -1, -1 and false when
        /// the cell is not found.
        /// </summary>
        private bool GetPositionFromSmallTile(SmallTile smallTile, CrosswordLayout layout, out int tileX, out int tileY)
        {
            for (int x = 0; x < layout.GridRows; x++)
            {
                for (int y = 0; y < layout.GridColumns; y++)
                {
                    if (layout.Grid[x, y] == smallTile)
                    {
                        tileX = x;
                        tileY = y;
                        return true;
                    }
                }
            }

            tileX = -1;
            tileY = -1;
            return false;
        }

        /// <summary>
        /// Finds the bounding box of the occupied cells. For example, letters in columns 3 to 9 and
        /// rows 2 to 6 give Columns 7, Rows 5 and Size max(6, 4) = 6. MakeSolution minimizes Size,
        /// so it favours compact, square layouts.
        /// </summary>
        private void CalculateArea(CrosswordLayout layout)
        {
            layout.LetterArea = new Area();
            layout.LetterArea.Left = layout.GridColumns;
            layout.LetterArea.Bottom = 0;
            layout.LetterArea.Right = 0;
            layout.LetterArea.Top = layout.GridRows;

            for (int x = 0; x < layout.GridColumns; x++)
            {
                for (int y = 0; y < layout.GridRows; y++)
                {
                    if (layout.Grid[x, y] != null)
                    {
                        if (x < layout.LetterArea.Left)
                            layout.LetterArea.Left = x;
                        if (x > layout.LetterArea.Right)
                            layout.LetterArea.Right = x;
                        if (y < layout.LetterArea.Top)
                            layout.LetterArea.Top = y;
                        if (y > layout.LetterArea.Bottom)
                            layout.LetterArea.Bottom = y;
                    }
                }
            }

            layout.Columns = layout.LetterArea.Right - layout.LetterArea.Left + 1;
            layout.Rows = layout.LetterArea.Bottom - layout.LetterArea.Top + 1;

            layout.Size = Math.Max((layout.LetterArea.Right - layout.LetterArea.Left), (layout.LetterArea.Bottom - layout.LetterArea.Top));
        }

        private bool TryCrossword(CrosswordLayout layout, out bool isReversed)
        {
            // Also reached when every content item was rejected by ProcessText and the word list
            // is empty.
            if (layout.Words == null || layout.Words.Count == 0)
                throw new WordwallGameBuildException();

            var random = new Random();

            tryReverse = !tryReverse;

            int firstX = -1;
            int firstY = -1;

            int wordLength = layout.Words[0].Answer.Length;
            // The square grid is sized from Words[0], which CreateWordList sorts to be the longest
            // answer, plus six cells. An answer of 7 letters gives a 13 by 13 grid.
            layout.GridRows = layout.GridColumns = wordLength + 6;
            layout.Grid = new SmallTile[layout.GridColumns, layout.GridRows];

            layout.Letters = new List<SmallTile>();

            const int maxLoopCount = 5;

            // A successful placement resets loop to 0 below, so the attempt gives up only after
            // about five passes per word with no new word placed.
            int maxLoops = maxLoopCount * layout.Words.Count;
            int placedWordsCount = 0;
            for (int loop = 0; loop < maxLoops; loop++)
            {
                int wordIndex = 0;
                for (int wordNumber = 0; wordNumber < layout.Words.Count; wordNumber++)
                {
                    // wordIndex counts the position in this iteration order, including words
                    // already placed. It is the index stored in tiles, which is why MakeSolution
                    // reverses a reversed layout's list.
                    Word word = tryReverse ? layout.Words[layout.Words.Count - 1 - wordNumber] : layout.Words[wordNumber];

                    if (!word.IsPlaced)
                    {
                        int directionIndex = -1;
                        bool possibleEstablishment = false;

                        // Only the first word in the iteration order is placed freely. Across, it
                        // starts at column 3 of the middle row; down, at row 3 of the middle
                        // column. Either way, a word of the grid-defining length leaves three free
                        // cells after its end.
                        if (wordIndex == 0)
                        {	// place first word, randomly in direction
                            directionIndex = random.Next(2);
                            if (directionIndex == 0)
                            {
                                firstX = 3;
                                firstY = layout.GridRows / 2;
                            }
                            else
                            {
                                firstX = layout.GridColumns / 2;
                                firstY = 3;
                            }

                            possibleEstablishment = true;
                        }
                        else
                        {	// place a word intersecting via a letter we already know is in a word						
                            // Any placed cell whose letter appears in the answer is a candidate
                            // crossing point. If none exists, the word waits for a later pass.
                            var interceptCandidates = new List<SmallTile>();
                            foreach (var existingLetter in layout.Letters)
                            {
                                if (word.Answer.Contains(existingLetter.Letter.ToString()))
                                {
                                    interceptCandidates.Add(existingLetter);
                                }
                            }

                            if (interceptCandidates.Count > 0)
                            {
                                int randomIndex = random.Next(interceptCandidates.Count);
                                var smallTile = interceptCandidates[randomIndex];

                                if (GetPositionFromSmallTile(smallTile, layout, out firstX, out firstY))
                                {
                                    var interceptLetterIndices = new List<int>();
                                    int index = 0;
                                    foreach (char wordLetter in word.Answer)
                                    {
                                        if (wordLetter == smallTile.Letter)
                                            interceptLetterIndices.Add(index);
                                        ++index;
                                    }
                                    // The candidate's letter is known to occur in the answer, so
                                    // this list is never empty. A random occurrence is chosen, and
                                    // the start is shifted back by its index so that letter lands
                                    // on the chosen cell.
                                    randomIndex = random.Next(interceptLetterIndices.Count);

                                    int wordIntersectIndex = interceptLetterIndices[randomIndex];

                                    // The new word runs perpendicular to the direction stored on
                                    // the chosen cell.
                                    if (smallTile.Direction == 1)
                                    {
                                        directionIndex = 0;
                                        firstX -= wordIntersectIndex;
                                    }
                                    else
                                    {
                                        directionIndex = 1;
                                        firstY -= wordIntersectIndex;
                                    }

                                    possibleEstablishment = true;
                                }
                            }

                        }

                        if (possibleEstablishment)
                        {
                            if (PlaceWord(wordIndex, word.Answer, directionIndex, firstX, firstY, layout))
                            {
                                word.IsPlaced = true;
                                loop = 0;
                                ++placedWordsCount;
                            }
                        }
                    }
                    ++wordIndex;
                }

                if (placedWordsCount == layout.Words.Count)
                {
                    isReversed = tryReverse;
                    return true;
                }
            }

            isReversed = false;
            return false;
        }

        /// <summary>
        /// Scans the bounding box row by row, left to right, so numbers follow reading order. Each
        /// word-start cell gives its word the next number and records that word's direction.
        /// </summary>
        private void ConstructNumbering(CrosswordLayout layout)
        {
            int letterCount = 1;
            indexToNumberLookup = new int[layout.Words.Count];

            for (int y = 0; y < layout.Rows; y++)
            {
                int layoutY = y + layout.LetterArea.Top;
                for (int x = 0; x < layout.Columns; x++)
                {
                    int layoutX = x + layout.LetterArea.Left;
                    SmallTile tile = layout.Grid[layoutX, layoutY];
                    if (tile != null && tile.IsFirst)
                    {
                        Word word = layout.Words[(tile).FirstIndex];
                        indexToNumberLookup[(tile).FirstIndex] = letterCount;
                        word.Direction = tile.Direction;
                        word.Number = letterCount++;
                    }
                }
            }

            // A zero entry means some word's start cell was not found as a first-letter cell, so
            // the layout cannot be numbered.
            foreach (int index in indexToNumberLookup)
            {
                if (index == 0)
                    throw new WordwallGameBuildException();
            }
        }

        private void BuildClues(CrosswordLayout layout)
        {
            // Clue labels are produced only if at least one word has a non-blank clue. Otherwise
            // only the grid is built.
            bool hasClues = layout.Words.Find(w => { return !string.IsNullOrWhiteSpace(w.Clue); }) != null;

            if (!hasClues)
                return;

            // Labels get consecutive sort indexes in this order: across heading, across clues by
            // number, down heading, down clues by number.
            int sortIndex = 0;
            var sortedWords = new List<Word>(layout.Words);
            sortedWords.Sort((w1, w2) => { return w1.Number.CompareTo(w2.Number); });

            var acrossHeading = new CrosswordLabelData(sortIndex++, CrosswordLabelEnum.AcrossHeading, 
                WordwallXmlHelper.ConvertTextToWordwallXml(Resources.GameCrosswordAcross));
            this.Game.ViewModel.Labels.Add(acrossHeading);

            foreach (Word word in sortedWords)
            {
				if (word.Direction == 0)
				{
					var acrossClue = new CrosswordLabelData(sortIndex++, CrosswordLabelEnum.AcrossClue, word.ClueString, word.Number);
					this.Game.ViewModel.Labels.Add(acrossClue);
				}
            }

            var downHeading = new CrosswordLabelData(sortIndex++, CrosswordLabelEnum.DownHeading,
                WordwallXmlHelper.ConvertTextToWordwallXml(Resources.GameCrosswordDown));
            this.Game.ViewModel.Labels.Add(downHeading);

            foreach (Word word in sortedWords)
            {
                if (word.Direction == 1)
                {
                    var downClue = new CrosswordLabelData(sortIndex++, CrosswordLabelEnum.DownClue, word.ClueString, word.Number);
                    this.Game.ViewModel.Labels.Add(downClue);
                }
            }
        }

        private void BuildGrid(CrosswordLayout layout)
        {
            // Tile coordinates are relative to the bounding box, so the top-left occupied corner
            // becomes column 0, row 0. Each tile carries the numbers of up to two words through
            // it, with 0 meaning no second word.
            for (int y = 0; y < layout.Rows; y++)
            {
                int layoutY = y + layout.LetterArea.Top;
                for (int x = 0; x < layout.Columns; x++)
                {
                    int layoutX = x + layout.LetterArea.Left;

                    SmallTile tile = layout.Grid[layoutX, layoutY];
                    if (tile != null)
                    {
                        int number = indexToNumberLookup[(tile).FirstIndex];
                        int secondNumber = 0;
                        if ((tile).SecondIndex >= 0)
                        {
                            secondNumber = indexToNumberLookup[(tile).SecondIndex];
                        }
                        if (number == 0 && secondNumber == 0)
                            throw new WordwallGameBuildException();

                        var tileData = new CrosswordTileData(tile.Letter, x, y, tile.IsFirst, number, 
                            secondNumber, tile.FirstIndex);
                        Game.ViewModel.Tiles.Add(tileData);
                    }
                }
            }
        }

        /// <summary>
        /// A null text returns false with an empty answer and no sizes. Otherwise, tags are
        /// stripped and the text is split on single spaces. Each part's length is recorded and the
        /// lowercased parts are joined, so "Ice Cream" gives "icecream" with sizes 3 and 5.
        /// </summary>
        protected bool ProcessText(string wordwallXml, out string answerString, out int[] clueSize)
        {
            if(wordwallXml == null)
            {
                answerString = String.Empty;
                clueSize = new int[0];
                return false;
            }

            answerString = string.Empty;
            string[] clueWords = wordwallXml.StripTags().Trim().Split(' ');
            clueSize = new int[clueWords.Count()];

            int index = 0;
            foreach (string clueWord in clueWords)
            {
                clueSize[index] = clueWord.Length;
                answerString += clueWord.ToLower();
                index++;
            }

            // Answers longer than 20 characters after joining are rejected, and CreateWordList
            // skips their items.
            if (answerString.Length > maxWordLengthAllowed)
                return false;
            return true;
        }

        private List<Word> CreateWordList()
        {
            List<Word> wordList = new List<Word>();
            foreach (Item item in Game.ContentData.Items)
            {
                string answerString = null;
                int[] clueSizes = null;

                if (ProcessText(item.Text, out answerString, out clueSizes))
                {
                    var word = new Word
                    {
                        Answer = answerString,
                        Clue = item.Text1,
                        ClueSizes = clueSizes
                    };
                    wordList.Add(word);
                }
            }

            // Sorts longest answer first. TryCrossword relies on this both to size the grid and to
            // place the longest word first in forward attempts.
            wordList.Sort((w1, w2) => { return w2.Answer.Length.CompareTo(w1.Answer.Length); });
            return wordList;
        }
	}
}
