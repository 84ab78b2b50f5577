/*
 * Provides the shared setup for the word finder games. The constructor builds a dictionary
 * validator over one static DictionaryHelper, a tile marker that uses that validator and the game
 * itself, and a random letter creator. Each concrete subclass constructor supplies its own
 * keystroke validator and solution finder. InitializeBehaviours uses those objects to register a
 * countdown timer, keyboard tile creation, hold-to-destroy, a suggest-answers tool and a
 * hard-plus-timer restart tool. Boggle and Countdown then add their own object panel and tap
 * gesture.
 */
namespace MILATOR.Wordwall.Core.Games.WordFinder
{
    using Behaviours;
    using Behaviours._SharedObjects.WordFinder;
    using Behaviours.Helpers;
    using Behaviours.Input;
    using Behaviours.Input.Gesture;
    using Behaviours.Input.Keyboard;
    using Behaviours.ObjectPanel;
    using Behaviours.SharedObjects.WordFinder;
    using Behaviours.Timer;
    using Behaviours.Tool;
    using Behaviours.Tool.Restart;
    using ObjectDatas.Tile.Builders;

    internal abstract class WordFinderGame : WordwallGame
    {
        protected WordFinderGame()
        {
            // Order matters here: TileMarker takes DictionaryValidator, so the validator must be
            // created first.
            DictionaryValidator = new DictionaryValidator(DictionaryHelper);
            TileMarker = new WordFinderTileMarker(DictionaryValidator, this);
            RandomLetterCreator = new RandomLetterCreator();
        }

        /// <summary>
        /// keystrokeValidator and solutionFinder are set in subclass constructors, which run after
        /// this base constructor. This method must therefore be called after construction
        /// completes, or null values are passed to the keystroke and suggest behaviours.
        /// </summary>
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new CountdownTimerBehaviour(60));
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new ValidatedTileCreationKeyboardInputBehaviour(new WordFinderWordTileDataBuilder(),
                                                                         keystrokeValidator,
                                                                         TileMarker));
            AddBehaviour(new HoldToDestroyTileGestureInputBehaviour());
            AddBehaviour(new WordFinderSuggestAnswersToolBehaviour(solutionFinder));
            AddBehaviour(new MultiRestartToolBehaviour(new RestartToolBehaviour[]
                                                           {
                                                               new HardRestartToolBehaviour(),
                                                               new TimerRestartToolBehaviour()
                                                           }));
        }

        /// <summary>
        /// Not readonly because derived constructors assign them; Boggle and Countdown each set
        /// both.
        /// </summary>
        protected IKeystrokeValidator keystrokeValidator;
        protected ISolutionFinder solutionFinder;
        protected readonly DictionaryValidator DictionaryValidator;
        protected readonly WordFinderTileMarker TileMarker;
        protected readonly RandomLetterCreator RandomLetterCreator;

        /// <summary>
        /// Static, so one helper is shared by every word finder game instance and by the solution
        /// finders the subclasses build from it.
        /// </summary>
        protected static readonly DictionaryHelper DictionaryHelper = new DictionaryHelper();
    }

    internal class BoggleWordFinderGame : WordFinderGame
    {
        #region Constructor and Initializer

        public BoggleWordFinderGame()
        {
            keystrokeValidator = new BoggleValidator();
            solutionFinder = new BoggleSolutionFinder(DictionaryHelper);
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new BoggleWordFinderObjectPanelBehaviour(solutionFinder, keystrokeValidator, RandomLetterCreator));
            // The explicit cast throws InvalidCastException unless the solution finder also
            // implements IPathFinder.
            AddBehaviour(new TapToShowBoggleGestureBehaviour((IPathFinder) solutionFinder));
        }

        #endregion

        #region Properties

        public override int InternalGameId
        {
            get { return 2; }
        }

        #endregion

        #region Overrides of HostGames

        public override int ListRanking
        {
            get { return 2; }
        }

        #endregion
    }

    internal class CountdownWordFinderGame : WordFinderGame
    {
        #region Constructor and Initializer

        public CountdownWordFinderGame()
        {
            solutionFinder = new CountdownSolutionFinder(DictionaryHelper);
            keystrokeValidator = new CountdownValidator();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new CountdownWordFinderObjectPanelBehaviour(solutionFinder
                                                                     , keystrokeValidator
                                                                     , RandomLetterCreator));
            AddBehaviour(new TapToShowCountdownGestureBehaviour());
        }

        #endregion

        #region Properties

        public override int InternalGameId
        {
            get { return 1; }
        }

        #endregion

        #region Overrides of HostGames

        public override int ListRanking
        {
            get { return 1; }
        }

        #endregion
    }
}
