/*
 * Adds suggested answer tiles to a word finder board. Each run schedules up to numberOfSuggestions
 * ticks 500 apart. Each tick reads the solver's word list and moves a persistent cursor past words
 * that already appear as non-letter tiles. It adds the next word as a new Solution tile and raises
 * a create event. A run stops early when the list is used up or the last word is already shown.
 * The suggestion count is exposed as a game option and appears in the menu label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    internal class WordFinderSuggestAnswersToolBehaviour : ToolBehaviour
    {
        private readonly ISolutionFinder solutionFinder;
        /// <summary>
        /// The cursor is not reset between runs, so each run carries on down the word list from
        /// where the last run stopped.
        /// </summary>
        private int wordIndex;
        /// <summary>
        /// Value sets how many ticks a run schedules, and GetOptions exposes it so it can be
        /// configured.
        /// </summary>
        private readonly SpinGameOption numberOfSuggestions = new SpinGameOption(
            Properties.Xml.NumberOfSuggestionsProperty, 5, Resources.GameWordFinderSuggestOption, 1, 10);

        public WordFinderSuggestAnswersToolBehaviour(ISolutionFinder solutionFinder)
        {
            this.solutionFinder = solutionFinder;
            wordIndex = 0;
        }

        public override void Run()
        {
            Game.IsToolRunning = true;
            var tm = new ThreadManager(500, numberOfSuggestions.Value);
            tm.Execute += (s, e) =>
            {
                var words = solutionFinder.GetWords();
                string word = null;
                // The loop advances past words that are already on the board and breaks at the
                // first one that is not.
                while (wordIndex < words.Count)
                {
                    if (wordIndex < 0 || wordIndex >= words.Count)
                    {
                        Game.IsToolRunning = false;
                        tm.Stop();
                        return;
                    }
                    word = words[wordIndex++];
                    if (!IsWordAlreadyThere(word))
                    {
                        break;
                    }
                }
                // The loop can end with word as null, or as the last word even though that word is
                // already shown. For example, with words [A, B, C] and the cursor at 3, word stays
                // null and the run stops.
                if (string.IsNullOrWhiteSpace(word) || IsWordAlreadyThere(word))
                {
                    Game.IsToolRunning = false;
                    tm.Stop();
                    return;
                }
                var tileData = new WordFinderTileData(word, WordFinderEnum.Solution);
                Game.ViewModel.Tiles.Add(tileData);
                Game.InvokeObjectEventTileCreate(tileData);
            };
            tm.Completed += (s, e) =>
            {
                Game.IsToolRunning = false;
            };
            tm.Start();
        }

        private bool IsWordAlreadyThere(string word)
        {
            // The Cast requires every tile to be a WordFinderTileData. Letter tiles are skipped,
            // so a single-letter tile does not count as a suggested word.
            return Game.ViewModel.Tiles.Cast<WordFinderTileData>()
                .Any(t => t.Type != WordFinderEnum.LetterTile && t.PrimaryText == word);
        }

        /// <summary>
        /// The suggestion count is formatted into the label, so changing the option changes the
        /// menu text.
        /// </summary>
        public override MenuCommand MenuCommand => new MenuCommand(
            string.Format(Resources.GameWordFinderSuggest, numberOfSuggestions.Value), Run, true);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new[] { numberOfSuggestions };
        }
    }
}
