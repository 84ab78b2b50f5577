/*
 * Build draws GridSize squared random letters and adds one solutions place and its label. It then
 * adds one tile and one place per letter, passes the letters to the keystroke validator and starts
 * the solution search in the background. All of these use the same letters list, so the grid, the
 * typing checks and the solutions agree. Configure casts the panel to IWordFinderObjectPanel, the
 * type ObjectPanelType reports, and puts it in Boggle mode.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.Behaviours._SharedObjects.WordFinder;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    /// <summary>
    /// Generates the square grid of letters for the Boggle word finder: words are traced through
    /// neighbouring letters. The grid is filled row by row, as the validator and solution finder
    /// read it.
    /// </summary>
    class BoggleWordFinderObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        /// <summary>
        /// The grid is GridSize letters square.
        /// </summary>
        private const int GridSize = 4;

        private readonly ISolutionFinder solutionFinder;
        private readonly IKeystrokeValidator keystrokeValidator;
        private readonly RandomLetterCreator letterHelper;

        public BoggleWordFinderObjectPanelBehaviour(ISolutionFinder solutionFinder, IKeystrokeValidator keystrokeValidator, RandomLetterCreator letterHelper)
        {
            this.solutionFinder = solutionFinder;
            this.keystrokeValidator = keystrokeValidator;
            this.letterHelper = letterHelper;
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // With GridSize 4 this asks for 16 letters.
            var letters = letterHelper.GetLetters(GridSize * GridSize);

            // The solutions place sits at (0, 0) and is added before any letter place.
            Game.ViewModel.Places.Add(new WordFinderPlaceData(WordFinderEnum.Solution, 0, 0));
            Game.ViewModel.Labels.Add(new WordFinderLabelData("Solutions", WordFinderEnum.Solution));

            for (int index = 0; index < letters.Count; index++)
            {
                // Index 6 gives x = 6 % 4 = 2 and y = 6 / 4 = 1, which is the third column of the
                // second row.
                int x = index % GridSize;
                int y = index / GridSize;
                // The tile also carries its index in the letters list, next to its x and y.
                Game.ViewModel.Tiles.Add(new WordFinderTileData(letters[index].ToString(), WordFinderEnum.LetterTile, index, x, y));
                Game.ViewModel.Places.Add(new WordFinderPlaceData(WordFinderEnum.LetterTile, x, y));
            }

            // Typing is checked against this grid before the background search starts.
            keystrokeValidator.Addletters(letters);

            // The search runs through a ThreadManager only after Start is called, so Build returns
            // without waiting for the solutions.
            var threadManager = new ThreadManager(0, 1, ThreadProtectionEnum.Page);
            threadManager.Execute += delegate
            {
                // The delegate captures the same letters list that the tiles and the validator
                // were built from.
                solutionFinder.Initialize(letters);
            };
            threadManager.Start();
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { BigTile = true, LetterboxTile = true };
        }

        public void Configure(IObjectPanel panel)
        {
            ((IWordFinderObjectPanel)panel).GameMode = WordFinderGameModeEnum.Boggle;
        }

        public System.Type ObjectPanelType
        {
            // This must match the cast in Configure, or that cast fails.
            get { return typeof(IWordFinderObjectPanel); }
        }

        public bool IsTilesVisibleAtStart
        {
            get { return false; }
        }
    }
}
