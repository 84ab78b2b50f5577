/*
 * Builds a countdown-style word-finder round. Build reads the letter-count option and asks the
 * injected letter creator for that many letters. It adds one solution place and label, then one
 * tile and one matching place for each letter. It hands the same letters to the keystroke
 * validator and, through a ThreadManager, to the solution finder. Configure puts the word-finder
 * panel into Countdown mode, and the letter tiles are reported as hidden when play starts.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.Behaviours._SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    /// <summary>
    /// Generates the <see cref="WordFinderTileData"/> objects for the user to play with.
    /// </summary>
    class CountdownWordFinderObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
    {
        /// <summary>
        /// Spin option exposed through GetOptions; its current Value decides how many letters Build
        /// requests.
        /// </summary>
        private readonly SpinGameOption lettersProperty = new SpinGameOption(Core.Properties.Xml.LettersProperty, 9, Resources.GameWordFinderLetterCount, 5, 10, null, true);

        private readonly ISolutionFinder solutionFinder;
        private readonly IKeystrokeValidator keystrokeValidator;
        private readonly RandomLetterCreator letterHelper;

        public CountdownWordFinderObjectPanelBehaviour(ISolutionFinder solutionFinder, IKeystrokeValidator keystrokeValidator, RandomLetterCreator letterHelper)
        {
            this.solutionFinder = solutionFinder;
            this.keystrokeValidator = keystrokeValidator;
            this.letterHelper = letterHelper;
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var letterCount = this.lettersProperty.Value;

            // Build depends on the returned sequence being indexable and having a Count, and on
            // each element rendering as a one-character string for the tile text.
            var letters = letterHelper.GetLetters(letterCount);

            // Add a place, a label and some tiles       
            Game.ViewModel.Places.Add(new WordFinderPlaceData(WordFinderEnum.Solution, 0, 0));

            this.Game.ViewModel.Labels.Add(new WordFinderLabelData("Solutions", WordFinderEnum.Solution));

            // Add the actual tiles
			for (int index = 0; index < letters.Count; index++)
			{
				// Both position arguments take the loop index, so tile i and the letter place
				// added just after it share the same slot number.
				var letterTile = new WordFinderTileData(letters[index].ToString(), WordFinderEnum.LetterTile, index, index, 0);
				Game.ViewModel.Tiles.Add(letterTile);

				Game.ViewModel.Places.Add(new WordFinderPlaceData(WordFinderEnum.LetterTile, index, 0));
			}

            // The validator receives the exact letter list shown on the tiles, so typed input is
            // checked against the same letters.
            this.keystrokeValidator.Addletters(letters);

            // Solution finder initialization is not called inline but attached to the manager's
            // Execute event. The handler is subscribed before Start is called.
            var threadManager = new ThreadManager(0, 1, ThreadProtectionEnum.Page);
            
            threadManager.Execute += delegate
            {
                this.solutionFinder.Initialize(letters);
            };

            threadManager.Start();
        }

        public override Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new View.ThemeCapabilities { BigTile = true, LetterboxTile = true };
        }

        /// <summary>
        /// The cast throws InvalidCastException for a panel that does not implement
        /// IWordFinderObjectPanel, the type this behaviour reports through ObjectPanelType.
        /// </summary>
        public void Configure(IObjectPanel panel)
        {
            ((IWordFinderObjectPanel) panel).GameMode = WordFinderGameModeEnum.Countdown;
        }

        public System.Type ObjectPanelType
        {
            get { return typeof (IWordFinderObjectPanel); }
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new List<GameOption> { this.lettersProperty };
        }

        public bool IsTilesVisibleAtStart
        {
            get
            {
                return false;
            }
        }
    }
}
