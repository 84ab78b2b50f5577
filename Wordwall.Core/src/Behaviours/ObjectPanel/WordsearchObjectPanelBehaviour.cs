/*
 * Builds a square word search grid from the game's content items. Item texts are first filtered
 * into letter-only words of at most 20 characters, cased by the lower-case option. Grid sizes are
 * then tried from the longest word length plus 4 up to 49, with three random attempts at each
 * size. Each attempt places every word at a random start and direction (eight directions when
 * reverse words are allowed, four otherwise) and fills the empty cells with random letters. The
 * finished layout is cached in a static field, so Configure and Build, which both call
 * MakeSolution, see the same grid. Build turns it into tiles and, if the display-words option is
 * set, into one label per word.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MILATOR.Wordwall.Core.Exceptions;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class WordsearchObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        const int maxWordLengthAllowed = 20;
        /// <summary>
        /// Sizes stop below this, so a 20-letter word (start size 24) still has 26 sizes to try.
        /// </summary>
        const int maxWordsearchSize = 50;
        const int maxAttemptsToPlaceWord = 100;

        readonly CheckGameOption allowReverseWords = new CheckGameOption(Xml.ReverseWordsProperty, true, Resources.OptionAllowReverseWords, true);
        readonly CheckGameOption lowerCaseProperty = new CheckGameOption(Xml.LowerCaseProperty, false, Resources.OptionLowerCase, true);
        readonly CheckGameOption displayWordsProperty = new CheckGameOption(Xml.DisplayWordsProperty, false, Resources.OptionDisplayWords, true);

        /// <summary>
        /// Set only for the MoveOffToTheSide reveal type and passed on to the panel in Configure.
        /// </summary>
        private bool hasAreaForRemovedWords;
        private WordsearchRevealEnum revealType;
        /// <summary>
        /// Reused while the concatenated item texts and the lower-case and reverse-words flags match
        /// its Comparison string. Any edit to the items forces a new grid.
        /// </summary>
        private static WordsearchLayout _lastLayout;

        public WordsearchObjectPanelBehaviour(WordsearchRevealEnum revealType)
        {
            this.revealType = revealType;
            this.hasAreaForRemovedWords = revealType == WordsearchRevealEnum.MoveOffToTheSide;
        }
        

        public override IEnumerable<GameOptions.GameOption> GetOptions()
        {
            return new GameOption[] { lowerCaseProperty, displayWordsProperty, allowReverseWords };
        }

        /// <summary>
        /// The panel is given the cached layout's size for both rows and columns, because the grid
        /// is always square.
        /// </summary>
        public void Configure(Core.ObjectPanel.IObjectPanel panel)
        {
            var wordsearchPanel = (Core.ObjectPanel.IWordsearchObjectPanel)panel;
            MakeSolution();
            wordsearchPanel.Columns = _lastLayout.GridSize; 
            wordsearchPanel.Rows = _lastLayout.GridSize;
            wordsearchPanel.HasAreaForRemovedWords = hasAreaForRemovedWords;
            wordsearchPanel.HasAreaForWordClues = displayWordsProperty.Value;
        }

        public Type ObjectPanelType
        {
            get { return typeof(Core.ObjectPanel.IWordsearchObjectPanel); }
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // Returns at once when the cached layout still matches, so the tiles built here match
            // the size already given to the panel.
            MakeSolution();

            var tiles = ConstructGrid();
            Game.ViewModel.Tiles.AddRange(tiles);

            if (displayWordsProperty.Value)
            {
                int wordCount = 0;
                WordsearchLabelData label;
                // Label numbers follow the order of WordsToFind, the same order as the word
                // indices stored in the grid tiles.
                foreach (string word in _lastLayout.WordsToFind)
                {
                    label = new WordsearchLabelData(wordCount++, WordwallXmlHelper.ConvertTextToWordwallXml(word));
                    Game.ViewModel.Labels.Add(label);
                }
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities
            {
                SmallTile = true,
                LabelControl = true
            };
        }

        public bool IsTilesVisibleAtStart
        {
            // Grid tiles start hidden.
            get { return false; }
        }

        private void MakeSolution()
        {
            string comparison = GetComparisonString(Game.ContentData) + lowerCaseProperty.Value + allowReverseWords.Value;
            // The comparison string is built from the raw item text, before filtering, so a change
            // to a rejected item also forces a rebuild. The lower-case and reverse-words flags are
            // part of it because the word list keeps its casing and the grid its word directions.
            if (_lastLayout != null && comparison.Equals(_lastLayout.Comparison))
            {
                return;
            }

            WordsearchLayout layout = new WordsearchLayout();
            ProcessTexts(layout);

            // A longest word of 6 letters gives sizes 10 to 49. The first grid that places every
            // word is cached with its comparison string.
            int extraSpace = layout.MaxWordLength + 4;
            for (int l = extraSpace; l < maxWordsearchSize; l++)
            {
                int attempts = 3;
                for(int t=0;t<attempts;t++)
                {
                    layout.GridSize = l;
                    if (TryWordsearchGrid(layout))
                    {
                        layout.Comparison = comparison;
                        _lastLayout = layout;
                        return;
                    }
                }
            }

            // Reached only when all three attempts at every size fail to place some word.
            throw new WordwallGameBuildException();
        }

        private string GetComparisonString(ContentDatas.ContentData data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ContentDatas.Item item in data.Items)
            {
                // Each item text is followed by a line break, so texts cannot run together into
                // the same string.
                sb.AppendLine(item.Text);
            }
            return sb.ToString();
        }

        static WordsearchObjectPanelBehaviour()
        {
        }

        /// <summary>
        /// Grid is indexed [x, y], and GridSize is both its width and its height.
        /// </summary>
        private class WordsearchLayout
        {
            public SmallTile[,] Grid;
            public int GridSize;
            public List<string> WordsToFind;
            public int MaxWordLength;
            public string Comparison;
        }

        private class SmallTile
        {
            /// <summary>
            /// -1 marks a filler cell. While words are being placed, a Letter of zero marks a free
            /// cell.
            /// </summary>
            public int WordIndex;
            public char Letter;
            public int LetterIndex;

            public SmallTile()
            {
                WordIndex = -1;
            }
        }

        /// <summary>
        /// Indices 0-3 give (1,0), (0,1), (1,1) and (1,-1). Indices 4-7 are exact reverses of 1, 3,
        /// 0 and 2, so limiting the random choice to 0-3 leaves out reversed words.
        /// </summary>
        private void DirectionIndexToDirectionVector(int directionIndex, out int directionX, out int directionY)
        {
            switch (directionIndex)
            {
                case 0: directionX = 1; directionY = 0; break;
                case 1: directionX = 0; directionY = 1; break;
                case 2: directionX = 1; directionY = 1; break;
                case 3: directionX = 1; directionY = -1; break;
                case 4: directionX = 0; directionY = -1; break;
                case 5: directionX = -1; directionY = 1; break;
                case 6: directionX = -1; directionY = 0; break;
                case 7: directionX = -1; directionY = -1; break;
                default: throw new ArgumentOutOfRangeException("directionIndex");
            }
        }

        /// <summary>
        /// Rejects empty text and words that are blank after stripping. It also rejects any word
        /// with a non-letter character, so an item like "ice cream" is skipped because of the
        /// space, and any word longer than 20. Words that pass are returned in the chosen case.
        /// </summary>
        private bool ProcessText(string wordwallXml, out string word)
        {
            if (string.IsNullOrWhiteSpace(wordwallXml))
            {
                word = String.Empty;
                return false;
            }

            word = wordwallXml.StripTags().Trim();

            if (string.IsNullOrWhiteSpace(word))
            {
                return false;
            }

            foreach (char c in word)
            {
                if (!Char.IsLetter(c))
                {
                    return false;
                }
            }

            if (word.Length > maxWordLengthAllowed)
            {
                return false;
            }

            // ConstructGrid recases every tile from the same flag, so the word list built in Build
            // matches the grid.
            if (lowerCaseProperty.Value)
            {
                word = word.ToLower();
            }
            else
            {
                word = word.ToUpper();
            }

            return true;
        }

        enum CaseEnum { Upper, Lower, Ignore }

        /// <summary>
        /// Keeps accepted words in item order and tracks the longest one, which sets the smallest
        /// grid size tried.
        /// </summary>
        private void ProcessTexts(WordsearchLayout layout)
        {
            layout.MaxWordLength = 0;
            layout.WordsToFind = new List<string>();

            string word;
            foreach (ContentDatas.Item item in Game.ContentData.Items)
            {
                if (ProcessText(item.Text, out word))
                {
                    layout.WordsToFind.Add(word);
                    if (word.Length > layout.MaxWordLength)
                    {
                        layout.MaxWordLength = word.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Words are placed in list order, with up to 100 random tries each. If any single word
        /// fails, the whole grid fails and the caller tries again.
        /// </summary>
        private bool TryWordsearchGrid(WordsearchLayout layout)
        {
            Random random = new Random();
            int gridWidth = layout.GridSize, gridHeight = layout.GridSize;

            layout.Grid = new SmallTile[gridWidth, gridHeight];

            for (int y = 0; y < gridHeight; y++)
            {
                for (int x = 0; x < gridWidth; x++)
                {
                    layout.Grid[x, y] = new SmallTile();
                }
            }

            int wordIndex = 0;
            foreach (string word in layout.WordsToFind)
            {
                bool placed = false;
                for (int attempt = 0; attempt < maxAttemptsToPlaceWord; attempt++)
                {
                    int posX = random.Next(layout.GridSize);
                    int posY = random.Next(layout.GridSize);

                    int directionIndex = random.Next(allowReverseWords.Value ? 8 : 4);
                    int directionX, directionY;
                    DirectionIndexToDirectionVector(directionIndex, out directionX, out directionY);

                    bool abort = false;
                    int x = posX;
                    int y = posY;
                    for (int i = 0; i < word.Length; i++)
                    {
                        // Each step is checked before indexing, so a word that would run off the
                        // edge drops this try.
                        if (x >= gridWidth || y >= gridHeight || x < 0 || y < 0)
                        {
                            abort = true;
                            break;
                        }
                        char letter = word[i];
                        SmallTile tile = layout.Grid[x, y];
                        // Any filled cell blocks the word, even one holding the same letter, so
                        // words never cross.
                        if (tile.Letter != 0)
                        {
                            abort = true;
                            break;
                        }
                        x += directionX;
                        y += directionY;
                    }

                    if (abort)
                    {
                        continue;
                    }

                    // Letters are written only after the whole path has been checked, so a failed
                    // try leaves no partial word in the grid.
                    x = posX;
                    y = posY;
                    for (int i = 0; i < word.Length; i++)
                    {
                        char letter = word[i];
                        SmallTile tile = layout.Grid[x, y];
                        tile.Letter = letter;
                        tile.WordIndex = wordIndex;
                        tile.LetterIndex = i;
                        x += directionX;
                        y += directionY;
                    }

                    placed = true;
                    break;
                }
                if (!placed)
                {
                    return false;
                }
                wordIndex++;
            }

            // Filler letters are drawn only for cells that no word uses.
            char[] letters = GetRandomLetters(layout.WordsToFind);
            for (int y = 0; y < layout.GridSize; y++)
            {
                for (int x = 0; x < layout.GridSize; x++)
                {
                    if (layout.Grid[x, y].WordIndex == -1)
                    {
                        int choice = random.Next(letters.Length);
                        layout.Grid[x, y].Letter = letters[choice];
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Collects each distinct letter of the words in upper case, then appends a full alphabet
        /// in the chosen case. In upper-case mode, the word letters appear twice: for "CAT" the
        /// pool has 29 entries and C, A and T each have a 2/29 chance. In lower-case mode,
        /// ConstructGrid lower-cases the upper-case word letters.
        /// </summary>
        private char[] GetRandomLetters(List<string> words)
        {
            List<char> letters = new List<char>();

            foreach (string word in words)
            {
                foreach (char c in word)
                {
                    char lower = Char.ToUpper(c);

                    if (!letters.Contains(lower))
                    {
                        letters.Add(lower);
                    }
                }
            }

            if (lowerCaseProperty.Value)
            {
                for (char c = 'a'; c <= 'z'; c++)
                {
                    letters.Add(c);
                }
            }
            else
            {
                for (char c = 'A'; c <= 'Z'; c++)
                {
                    letters.Add(c);
                }
            }

            return letters.ToArray();
        }

        private List<WordsearchTileData> ConstructGrid()
        {
            return ConstructGrid(_lastLayout);
        }

        /// <summary>
        /// Builds tiles row by row, recasing every letter from the lower-case flag. Filler cells
        /// get the constructor without a word index; word cells also carry their word index and the
        /// reveal type.
        /// </summary>
        private List<WordsearchTileData> ConstructGrid(WordsearchLayout layout)
        {
            List<WordsearchTileData> tiles = new List<WordsearchTileData>();
            for (int y = 0; y < layout.GridSize; y++)
            {
                for (int x = 0; x < layout.GridSize; x++)
                {
                    SmallTile tile = layout.Grid[x, y];
                    char c = tile.Letter;
                    if (lowerCaseProperty.Value)
                    {
                        c = char.ToLower(c);
                    }
                    else
                    {
                        c = char.ToUpper(c);
                    }

                    if (tile.WordIndex == -1)
                    {
                        WordsearchTileData tileData = new WordsearchTileData(c, x, y, tile.LetterIndex);
                        tiles.Add(tileData);
                    }
                    else
                    {
                        WordsearchTileData tileData = new WordsearchTileData(c, x, y, tile.LetterIndex, tile.WordIndex, revealType);
                        tiles.Add(tileData);
                    }

                }
            }
            return tiles;
        }
    }
}
