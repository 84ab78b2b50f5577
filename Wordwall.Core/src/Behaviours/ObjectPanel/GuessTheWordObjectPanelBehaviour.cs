/*
 * Builds one page of a word-guessing game from the selected content item, in one of three modes:
 * Codebreaker, Anagram or Hangman. Build cleans the word and creates one tile for each character.
 * For Codebreaker it also encrypts every character with a substitution cipher. For Anagram it adds
 * a place for every non-space character and then scrambles the letters. After the tiles exist,
 * each letter tile is told which tiles carry the same letter, and the scrambling relies on that.
 * The cipher style option drives the cipher, the theme needs and the options exposed to the game.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    using GameOptions;
    using ObjectDatas.Place;
    using ObjectDatas.Tile;
    using ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using SharedObjects.GuessTheWord;
    using System.Collections.Generic;
    using System.Linq;
    using MILATOR.Wordwall.Core.ContentDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Label;
    using View;
    using Toolbox;
    using Toolbox.Collections;
    using Toolbox.Xml;

    internal class GuessTheWordObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        /// <summary>
        /// Fixed when the object is constructed, and chooses the tile layout, the theme needs and
        /// the options.
        /// </summary>
        private readonly GuessTheWordGameType gameType;
        /// <summary>
        /// Set only in Codebreaker mode, when Build runs, and used only by that mode's tile
        /// creation.
        /// </summary>
        private SubstitutionCipher cipher;
        private readonly CodebreakerStyleOption codebreakerStyleOption = new CodebreakerStyleOption(Properties.Xml.WordGameDifficultyProperty, CodebreakerEnum.Symbols);

        public GuessTheWordObjectPanelBehaviour(GuessTheWordGameType gameType)
        {
            this.gameType = gameType;
        }

        /// <summary>
        /// pageIndex selects one item from the double-item content. An out-of-range page builds
        /// nothing at all.
        /// </summary>
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            ObservableList<ContentDatas.Item> items = ((DoubleData)Game.ContentData).DoubleItems;

            if (pageIndex < 0 || pageIndex >= items.Count)
            {
                return;
            }

            // Markup tags are stripped and runs of spaces collapsed, so every character left
            // becomes exactly one tile.
            var word = items[pageIndex].Text.StripTags();

            word = RemoveDuplicateSpaces(word);

            if (gameType == GuessTheWordGameType.Codebreaker)
            {
                cipher = new SubstitutionCipher(word, codebreakerStyleOption.Value);
            }

            // tileIndex is the character's position in the cleaned word. wordIndex counts the
            // spaces seen so far, so it numbers the words from zero.
            int tileIndex = 0, wordIndex = 0;
            foreach (char c in word)
            {
                char uc = char.ToUpper(c);

                switch (gameType)
                {
                    case GuessTheWordGameType.Codebreaker:
                        // The tile keeps the plain uppercase letter, its encrypted form and the
                        // index the cipher gives that letter.
                        string encrypted = cipher.Encrypt(c);
                        int? cipherIndex = cipher.GetIndex(c);
                        Game.ViewModel.Tiles.Add(new GuessTheWordTileData(SidedEnum.Double, uc, tileIndex, encrypted, cipherIndex, wordIndex, null));
                        break;
                    case GuessTheWordGameType.Anagram:
                        // An Anagram tile passes its own index as the extra position argument.
                        // Spaces get a tile but no place, so the letters can only be moved into
                        // letter slots.
                        Game.ViewModel.Tiles.Add(new GuessTheWordTileData(SidedEnum.Single, uc, tileIndex, null, -1, wordIndex, tileIndex));
                        if (uc != ' ')
                        {
                            Game.ViewModel.Places.Add(new GuessTheWordPlaceData(tileIndex));
                        }

                        break;
                    case GuessTheWordGameType.Hangman:
                        Game.ViewModel.Tiles.Add(new GuessTheWordTileData(SidedEnum.Double, uc, tileIndex, null, null, wordIndex, null));
                        break;
                }

                // wordIndex goes up only after the space's tile is added, so a space carries the
                // index of the word before it.
                if (c == ' ')
                {
                    wordIndex++;
                }

                tileIndex++;
            }


            // Must run before ShuffleLetters, which asks each tile whether a position counts as
            // correct for it.
            UpdateCorrectPositions();

            if(gameType == GuessTheWordGameType.Anagram)
                ShuffleLetters();

            // The item's second text, when it is present, is shown as a label.
            if (!string.IsNullOrEmpty(items[pageIndex].Text1))
            {
                Game.ViewModel.Labels.Add(new LabelData
                {
                    Text = items[pageIndex].Text1
                });
            }
        }

        /// <summary>
        /// Trims the input and joins its non-blank pieces with single spaces. For example, "  to
        /// be " becomes "to be", and an all-blank input becomes an empty string.
        /// </summary>
        private string RemoveDuplicateSpaces(string input)
        {
            var words = input.Trim().Split(' ');
            var output = string.Empty;

            foreach (var word in words)
            {
                if (!string.IsNullOrWhiteSpace(word))
                {
                    if(output != string.Empty)
                        output += ' ';

                    output += word;
                }
            }

            return output;
        }

        /// <summary>
        /// Links every letter tile to all tiles with the same text, itself included, so repeated
        /// letters count as correct in each other's positions. Space tiles are skipped as sources
        /// but can still be linked as matches.
        /// </summary>
        private void UpdateCorrectPositions()
        {
            var tiles = Game.ViewModel.Tiles.Cast<GuessTheWordTileData>().ToList();
            foreach (var tile in tiles)
            {
                if (tile.PrimaryText.First() == ' ')
                {
                    continue;
                }

                var tileClosure = tile;
                var matches = tiles.Where(t => t.PrimaryText == tileClosure.PrimaryText);
                foreach (var match in matches)
                {
                    match.AddMatchingTile(tile);
                }
            }
        }

        /// <summary>
        /// Scrambles each word on its own. Each pass takes the letter tiles with the current
        /// wordIndex and makes up to 100 random swap attempts, then moves on to the next index. The
        /// loop stops at the first index with no letter tiles.
        /// </summary>
        private void ShuffleLetters()
        {
            List<TileData> tilesInWord;
            
            int wordIndex = 0;

            System.Random random = new System.Random();
            do
            {
                tilesInWord = Game.ViewModel.Tiles.FindAll(t => ((GuessTheWordTileData)t).WordIndex == wordIndex && ((GuessTheWordTileData)t).Type == GuessTheWordTileEnum.Letter);
                // Starts as the word's letter count. It goes down by one for each swapped tile
                // that had been in a correct position, and the attempts stop early when it reaches
                // zero.
                var numUsedPositions = tilesInWord.Count;

                for (int i = 0; i < 100; i++)
                {
                    int rand1 = random.Next(tilesInWord.Count);
                    int rand2 = random.Next(tilesInWord.Count);
                    
                    // When the two random picks are equal, for example in any one-letter word, the
                    // attempt is wasted, so such a word stays unchanged.
                    if (rand1 != rand2)
                    {
                        GuessTheWordTileData tile1 = (GuessTheWordTileData)tilesInWord[rand1];
                        GuessTheWordTileData tile2 = (GuessTheWordTileData)tilesInWord[rand2];

                        // A swap goes ahead only when neither tile would end up in a position that
                        // counts as correct for it.
                        if (!tile1.IsCorrectPosition(tile2.CurrentPosition) && !tile2.IsCorrectPosition(tile1.CurrentPosition))
                        {
                            // Count the number of tiles in the correct position before the swap
                            int numMatchedBefore = 0;
                            if (tile1.IsCorrectPosition(tile1.CurrentPosition))
                                numMatchedBefore--;
                            if (tile2.IsCorrectPosition(tile2.CurrentPosition))
                                numMatchedBefore--;

                            tile1.Swap(tile2);
                            
                            numUsedPositions += numMatchedBefore;

                            // If numUsedPositions is zero, that means that all letters are in the wrong position
                            // (number of letters that are the correct letter, but in the wrong position, is zero)
                            if (numUsedPositions == 0)
                            {
                                // mission accomplished!
                                break;
                            }
                        }
                    }
                }
                wordIndex++;
                
            } while (tilesInWord.Count != 0);


            // Once we're happy with the positions of the tiles, save them
            foreach (GuessTheWordTileData tile in Game.ViewModel.Tiles)
            {
                // Every tile, spaces and other modes' tiles included, stores its current position
                // as its starting position and is then marked.
                tile.SaveStartingPosition();
                tile.Mark();
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            ThemeCapabilities capabilities = new ThemeCapabilities
            {
                BigTile = true
            };
            // Anagram mode also needs a neutral colour, and Codebreaker needs symbol rendering
            // only when the Symbols style is selected.
            if (gameType == GuessTheWordGameType.Anagram)
            {
                capabilities.HasNeutralColour = true;
            }

            if (gameType == GuessTheWordGameType.Codebreaker && codebreakerStyleOption.Value == CodebreakerEnum.Symbols)
            {
                capabilities.CanRenderSymbols = true;
            }

            return capabilities;
        }

        public void Configure(IObjectPanel panel)
        {
            var thePanel = (IGuessTheWordObjectPanel)panel;
        }

        public System.Type ObjectPanelType => typeof(IGuessTheWordObjectPanel);
        public bool IsTilesVisibleAtStart => false;

        /// <summary>
        /// Only Codebreaker exposes the cipher style option. The other modes return null instead of
        /// an empty sequence.
        /// </summary>
        public override IEnumerable<GameOption> GetOptions()
        {
            if (gameType == GuessTheWordGameType.Codebreaker)
            {
                return new[] { codebreakerStyleOption };
            }

            return null;
        }
    }
}
