namespace MILATOR.Wordwall.Core.Games {
    using Behaviours;
    using Behaviours.Build;
    using Behaviours.CustomToolbar;
    using Behaviours.Exit;
    using Behaviours.GameOver;
    using Behaviours.Input;
    using Behaviours.Input.Conveyor;
    using Behaviours.Input.Drag;
    using Behaviours.Input.Keyboard;
    using Behaviours.Input.Wheel;
    using Behaviours.Log;
    using Behaviours.Log.Data;
    using Behaviours.ObjectPanel;
    using Behaviours.ObjectPanel.Selectors;
    using Behaviours.Page;
    using Behaviours.Proxies;
    using Behaviours._Proxies;
    using Behaviours.Response.Shared.PlayerStart;
    using Behaviours.Response.Shared.PlayerSubmit;
    using Behaviours.Response.Webfeed.Request;
    using Behaviours.Response.Webfeed.Submit;
    using Behaviours.Response.Webgame.Interface;
    using Behaviours.Response.Webgame.Render;
    using Behaviours.Response.Wordpad.Interface;
    using Behaviours.Response.Wordpad.ZoneMap;
    using Behaviours.Theme;
    using Behaviours.TileToolbar;
    using Behaviours.Timer;
    using Behaviours.Tool;
    using Behaviours.Tool.Restart;
    using Behaviours.Validity;
    using Behaviours.Zoom;
    using ContentDatas;
    using ObjectDatas.Object.Entities;
    using ObjectDatas.Object.Interfaces;
    using GameOptions;
    using Games.Graph;
    using Games.Graph.Results;
    using Games.Wordpad;
    using Menu;
    using ObjectDatas;
    using ObjectDatas.Check;
    using ObjectDatas.Conveyor;
    using ObjectDatas.Label;
    using ObjectDatas.Tile;
    using ObjectDatas.Tile.Enumerations;
    using ObjectPanel;
    using Interface.Wordpad2;
    using Registers;
    using Sound;
    using Templates;
    using Templates.ContentEditors.Games;
    using Threading;
    using Toolbox.Threading;
    using View;
    using System;
    using System.Collections.Generic;
    using ThreadEventArgs = Threading.ThreadEventArgs;
    using Toolbox.Xml;
    using Localization;
    using Webgames.Shared;
    using Response.Core;
    using Response.Webfeed.Game;
    using Response.Webgame.Game;
    using Response.Webfeed.Device;
    using Response.Webfeed.Interface;
    using Response.Webgame.Interface;
    using Response.Webgame.Interface.Sketch;
    using Response.Webgame.Device;
    using Response.Wordpad.Device;
    using Response.Wordpad.Game;
    using System.Linq;

    /// <summary>
    /// Implements the host, webgame, wordpad and webfeed game interfaces together; which of these
    /// modes is actually in use is decided in PostInitializeBehaviours from the interface
    /// behaviours that were registered.
    /// </summary>
    public abstract class WordwallGame : IWordwallGame, IWebgameGame, IWordwallWordpadGame, IWordpadGame, IWebfeedGame
    {
        /// <summary>
        /// Availability flags keyed by the concrete game type. Because the dictionary is static, a
        /// value set through IsAvailable on one instance is seen by every instance of that type,
        /// and a type that was never set reads as available.
        /// </summary>
        private static readonly Dictionary<Type, bool> availabiltyDictionary = new Dictionary<Type, bool>();
        
        // Behaviour caches (so found only once)
        LogData previousLog;
        /// <summary>
        /// Set in PostInitializeBehaviours to null, to the single registered restart tool, or to a
        /// MultiRestartToolBehaviour wrapping several; Restart runs whichever of these it holds.
        /// </summary>
        private IRestartToolBehaviour restartToolBehaviour;
        private IRevealAnswersToolBehaviour revealAnswersToolBehaviour;
        /// <summary>
        /// Not null after construction, because AssignDefaultBehaviours adds an
        /// OptionalTimerBehaviour when the subclass registered no timer.
        /// </summary>
        private ITimerBehaviour timerBehaviour;
        private ILogBehaviour logBehaviour;
        private IThemeBehaviour themeBehaviour;
        private IZoomBehaviour zoomBehaviour;
        private IScreenshotBehaviour screenshotBehaviour;
        private IGameProgressBehaviour gameProgressBehaviour;
        private IExitBehaviour exitBehaviour;
        /// <summary>
        /// Not null after construction either, because AssignDefaultBehaviours adds a
        /// BasicGameOverBehaviour when none was registered.
        /// </summary>
        private IGameOverBehaviour gameOverBehaviour;
        private IRenderBehaviour renderBehaviour;
        private List<IDragInputBehaviour> dragInputBehaviours;
        private IWheelInputBehaviour wheelInputBehaviour;
        private IConveyorInputBehaviour conveyorInputBehaviour;
        private IKeyboardInputBehaviour keyboardInputBehaviour;
        private ITileToolbarBehaviour tileToolbarBehaviour;
        private ICustomToolbarBehaviour customToolbarBehaviour;
        private IWordpadInterfaceBehaviour wordpadInterfaceBehaviour;
        private IWebgameInterfaceBehaviour webgameInterfaceBehaviour;
        private IPageBehaviour pageBehaviour;
        private IPanelSelectorBehaviour panelSelectorBehaviour;
        /// <summary>
        /// Host object-panel behaviours in registration order. Position i here pairs with
        /// ObjectPanels[i] in GetObjectPanel, FindObjectPanelBehaviour, ConfigureObjectPanels and
        /// BuildPage.
        /// </summary>
        private List<IObjectPanelBehaviour> objectPanelBehaviours;
        /// <summary>
        /// The one object-panel behaviour registered with the webgame build context; registering a
        /// second one replaces the first.
        /// </summary>
        private IObjectPanelBehaviour webgameObjectPanelBehaviour;
        private List<ISketchInputBehaviour> sketchBehaviours;
        private List<IPlayerSubmitBehaviour> playerSubmitBehaviours;
        private List<IPlayerStartBehaviour> playerStartBehaviours;
        private IWebfeedSubmitBehaviour webfeedSubmitBehaviour;
        private IWebfeedRequestBehaviour webfeedRequestBehaviour;
        
        /// <summary>
        /// Every registered behaviour, proxies included. All the FindBehaviour caches and the
        /// option collection read from this list, so its order decides which of several matches is
        /// found first.
        /// </summary>
        private List<IBehaviour> behaviours;
        private List<IEngineBehaviour> engineBehaviours;
        private List<IZoneMapBehaviour> zoneMapBehaviours;
        private List<IToolBehaviour> toolBehaviours;
        private List<IValidityBehaviour> validityBehaviours;
        private List<IInputBehaviour> inputBehaviours;
        private List<IGestureInputBehaviour> gestureInputBehaviours;
        private List<IChipInputBehaviour> chipInputBehaviours;
        /// <summary>
        /// Build behaviours wrapped with their build context and associated object-panel behaviour;
        /// BuildPage walks this list in registration order. Pure object-panel behaviours do not
        /// appear here.
        /// </summary>
        private List<BuildBehaviourDecorator> buildBehaviours;

        #region Construction
        /// <summary>
        /// Called by Create with ContentData already assigned. PostInitializeBehaviours runs
        /// straight afterwards and relies on the registrations made here.
        /// </summary>
        protected abstract void InitializeBehaviours();
        public abstract int InternalGameId { get; }
        public abstract int ListRanking { get; }

        /// <summary>
        /// Activation contexts for AddBehaviour. Each delegate reads the game's state at the moment
        /// it is invoked, not when it was created, so its answer follows later changes to Progress,
        /// the active panel and the preview flag.
        /// </summary>
        protected readonly Func<bool> ActivateOnPlayProgress;
        protected readonly Func<bool> ActivateOnPostGameOverProgress;

        protected readonly Func<bool> ActivateOnExitingProgress;
        protected readonly Func<bool> ActivateOnObjectPanel0;
        protected readonly Func<bool> ActivateOnObjectPanel1;
        protected readonly Func<bool> ActivateOnObjectPanel2;
        protected readonly Func<bool> ActivateOnObjectPanel3;
        protected readonly Func<bool> ActivateOnPreview;
        protected readonly Func<bool> ActivateOnNotPreview;
        
        /// <summary>
        /// The panel currently on screen. It is updated by ConfigureObjectPanels,
        /// InvokePanelEventSwitch, InvokePanelEventPage and the PageIndex setter.
        /// </summary>
        public IObjectPanel ActiveObjectPanel { get; private set; }
        /// <summary>
        /// Rebuilt in PostInitializeBehaviours from the host object-panel behaviours, in the same
        /// order as objectPanelBehaviours.
        /// </summary>
        public List<Type> ObjectPanelTypes { get; private set; }
        public Type WebgameObjectPanelType { get; private set; }
        
        public List<IObjectPanel> ObjectPanels { get; set; }
        public IObjectPanel WebgameObjectPanel { get; set; }

        /// <summary>
        /// Resolves the host panel for a page. With a panel selector, the page maps to an
        /// object-panel behaviour, and that behaviour's position in objectPanelBehaviours is used
        /// as the index into ObjectPanels. Example: if the selector returns the behaviour
        /// registered second, the index is 1 and the result is ObjectPanels[1]. Without a selector
        /// the page index is ignored and the first panel is returned.
        /// </summary>
        public IObjectPanel GetObjectPanel(int pageIndex) {
            // No Panels
            if (ObjectPanels == null) {
                return null;
            }
            if (panelSelectorBehaviour != null) {
                var objectPanelBehaviourIndex = objectPanelBehaviours.IndexOf(panelSelectorBehaviour.GetObjectPanelBehaviour(pageIndex));
                return ObjectPanels[objectPanelBehaviourIndex];
            }

            // Only one
            return ObjectPanels[0];
        }
        // Call this at construction time to set the reference in all the current panels
        public void ConfigureObjectPanels() {
            // Gives each host panel behaviour the panel at the same position. ObjectPanels needs
            // at least as many entries as there are behaviours; any extra panels are left
            // unconfigured.
            var index = 0;
            foreach (var objectPanelBehaviour in objectPanelBehaviours) {
                var panel = ObjectPanels[index++];
                objectPanelBehaviour.Configure(panel);
            }

            // Fills ActiveObjectPanel from the current PageIndex only when nothing has set it yet,
            // so running the configuration again keeps the panel already in view.
            if (ActiveObjectPanel == null) {
                ActiveObjectPanel = GetObjectPanel(PageIndex);
            }
        }
        /// <summary>
        /// Requires a webgame object-panel behaviour, registered through the build-context
        /// AddBehaviour with BuildContextEnum.Webgame.
        /// </summary>
        public void ConfigureWebgameObjectPanel(IObjectPanel panel) {
            webgameObjectPanelBehaviour.Configure(panel);
        }
        /// <summary>
        /// Switches the displayed panel with animation. With no View it returns before the index is
        /// checked; with a View, an index outside ObjectPanels throws before anything changes.
        /// ActiveObjectPanel is updated only after the view has been told.
        /// </summary>
        public void InvokePanelEventSwitch(int index) {
            // For Unit tests
            if (View == null) {
                return;
            }
            if (index < 0 || index >= ObjectPanels.Count) {
                throw new ArgumentOutOfRangeException("panel index out-of-range");
            }
            var panel = ObjectPanels[index];
            View.OnPanelEventSwitch(panel, AnimationEnum.Animated);
            ActiveObjectPanel = panel;
        }
        /// <summary>
        /// Inverse of GetObjectPanel's lookup: the panel's position in ObjectPanels selects the
        /// behaviour at the same position. Returns null when there are no panels or the panel is
        /// not in the list.
        /// </summary>
        private IObjectPanelBehaviour FindObjectPanelBehaviour(IObjectPanel panel) {
            if (ObjectPanels == null) {
                return null;
            }
            int index = ObjectPanels.IndexOf(panel);
            if (index == -1) {
                return null;
            }
            return objectPanelBehaviours[index];
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Runs before the subclass's InitializeBehaviours, so the lists that AddBehaviour writes
        /// to are created here. Register starts as Register.Empty rather than null.
        /// </summary>
        protected WordwallGame() {
            Register = Register.Empty;
            ActivateOnPostGameOverProgress = delegate { return Progress == ProgressEnum.PostGameOver; };
            ActivateOnPlayProgress = delegate { return Progress == ProgressEnum.Play; };
            ActivateOnExitingProgress = delegate { return Progress == ProgressEnum.Exiting; };
            // When no panels are set, the panel-0 and panel-2 contexts report true and the panel-1
            // and panel-3 contexts report false. Otherwise each context compares ActiveObjectPanel
            // with the panel at its own index.
            ActivateOnObjectPanel0 = delegate { return ObjectPanels == null ? true : (ActiveObjectPanel == ObjectPanels[0]); };
            ActivateOnObjectPanel1 = delegate { return ObjectPanels == null ? false : (ActiveObjectPanel == ObjectPanels[1]); };
            ActivateOnObjectPanel2 = delegate { return ObjectPanels == null ? true : (ActiveObjectPanel == ObjectPanels[2]); };
            ActivateOnObjectPanel3 = delegate { return ObjectPanels == null ? false : (ActiveObjectPanel == ObjectPanels[3]); };
            ActivateOnNotPreview = delegate { return !isPreview; };
            ActivateOnPreview = delegate { return isPreview; };

            // PreIntro is the starting state. InvokeGameEventReadyChanged reports the game as
            // ready only once Progress has moved beyond it.
            Progress = ProgressEnum.PreIntro;

            ThemeRequirements = new ThemeCapabilities();
            GameOptions = new List<GameOption>();

            behaviours = new List<IBehaviour>();
            buildBehaviours = new List<BuildBehaviourDecorator>();
            objectPanelBehaviours = new List<IObjectPanelBehaviour>();
            ObjectPanelTypes = new List<Type>();
        }
        /// <summary>
        /// The type needs a public parameterless constructor for Activator. ContentData is assigned
        /// before InitializeBehaviours runs. PostInitializeBehaviours must come after it, because
        /// the caches, options and modes are all derived from what InitializeBehaviours registered.
        /// </summary>
        public static WordwallGame Create(Type typeOfGame, ContentData contentData = null) {
            var game = (WordwallGame)Activator.CreateInstance(typeOfGame);
            game.ContentData = contentData;
            game.InitializeBehaviours();
            game.PostInitializeBehaviours();

            return game;
        }
        /// <summary>
        /// Builds a fresh game of the same type over the same content, then copies option values by
        /// position. CopyOptions has to run after Create, because the options only exist once
        /// PostInitializeBehaviours has collected them.
        /// </summary>
        public static WordwallGame Create(WordwallGame gameToCopy) {
            var game = Create(gameToCopy.GetType(), gameToCopy.ContentData);
            game.CopyOptions(gameToCopy);
            // Record the previous log. We can't copy it now because it hasn't yet been created
            game.previousLog = gameToCopy.Log;
            return game;
        }
        public static WordwallGame CreateSpiderPreview(ContentData contentData) {
            return Create(typeof(ContentSpiderGame), contentData);
        }
        public static WordwallGame CreateMissingWordPreview(ContentData contentData) {
            return Create(typeof(ContentMissingWordGame), contentData);
        }
        public static WordwallGame CreateResultGraph(ContentData contentData) {
            return Create(typeof(ResultsGraphGame), contentData);
        }
        /// <summary>
        /// Caches behaviours by interface, consolidates restart tools, adds default behaviours,
        /// sets Game on each behaviour, and collects options and theme requirements. It then
        /// derives PlayerMode, ChipPanelMode, the object panel types, the control instructions and
        /// InputMode. The caches are filled once, so behaviours added afterwards are not picked up
        /// by the cached fields or lists.
        /// </summary>
        private void PostInitializeBehaviours() {
            // FindBehaviours returns every match in registration order, including proxies that
            // implement the interface; FindBehaviour returns only the first match.
            toolBehaviours = FindBehaviours<IToolBehaviour>();
            inputBehaviours = FindBehaviours<IInputBehaviour>();
            gestureInputBehaviours = FindBehaviours<IGestureInputBehaviour>();
            validityBehaviours = FindBehaviours<IValidityBehaviour>();
            zoneMapBehaviours = FindBehaviours<IZoneMapBehaviour>();
            playerSubmitBehaviours = FindBehaviours<IPlayerSubmitBehaviour>();
            engineBehaviours = FindBehaviours<IEngineBehaviour>();
            playerStartBehaviours = FindBehaviours<IPlayerStartBehaviour>();
            sketchBehaviours = FindBehaviours<ISketchInputBehaviour>();
            webfeedRequestBehaviour = FindBehaviour<IWebfeedRequestBehaviour>();
            webfeedSubmitBehaviour = FindBehaviour<IWebfeedSubmitBehaviour>();
            
            timerBehaviour = FindBehaviour<ITimerBehaviour>();
            gameProgressBehaviour = FindBehaviour<IGameProgressBehaviour>();
            tileToolbarBehaviour = FindBehaviour<ITileToolbarBehaviour>();
            customToolbarBehaviour = FindBehaviour<ICustomToolbarBehaviour>();
            panelSelectorBehaviour = FindBehaviour<IPanelSelectorBehaviour>();
            themeBehaviour = FindBehaviour<IThemeBehaviour>();
            zoomBehaviour = FindBehaviour<IZoomBehaviour>();
            exitBehaviour = FindBehaviour<IExitBehaviour>();
            logBehaviour = FindBehaviour<ILogBehaviour>();
            renderBehaviour = FindBehaviour<IRenderBehaviour>();
            screenshotBehaviour = FindBehaviour<IScreenshotBehaviour>();
            wordpadInterfaceBehaviour = FindBehaviour<IWordpadInterfaceBehaviour>();
            webgameInterfaceBehaviour = FindBehaviour<IWebgameInterfaceBehaviour>();
            pageBehaviour = FindBehaviour<IPageBehaviour>();

            dragInputBehaviours = FindBehaviours<IDragInputBehaviour>();
            wheelInputBehaviour = FindBehaviour<IWheelInputBehaviour>();
            conveyorInputBehaviour = FindBehaviour<IConveyorInputBehaviour>();
            keyboardInputBehaviour = FindBehaviour<IKeyboardInputBehaviour>();
            gameOverBehaviour = FindBehaviour<IGameOverBehaviour>();
            revealAnswersToolBehaviour = FindBehaviour<IRevealAnswersToolBehaviour>();
            
            chipInputBehaviours = FindBehaviours<IChipInputBehaviour>();

            // Two or more restart tools are replaced, in both toolBehaviours and behaviours, by a
            // single MultiRestartToolBehaviour over them. Restart and the tool list then see one
            // entry, and the loop below sets Game on the wrapper instead of on the wrapped tools.
            var activeRestartToolBehaviours = FindBehaviours<IRestartToolBehaviour>();
            if (activeRestartToolBehaviours.Count == 0) {
                restartToolBehaviour = null;
            }
            else if (activeRestartToolBehaviours.Count == 1) {
                restartToolBehaviour = activeRestartToolBehaviours[0];
            }
            else {
                restartToolBehaviour = new MultiRestartToolBehaviour(activeRestartToolBehaviours);
                foreach (var b in activeRestartToolBehaviours) {
                    toolBehaviours.Remove(b);
                    behaviours.Remove(b);
                }
                toolBehaviours.Add(restartToolBehaviour);
                behaviours.Add(restartToolBehaviour);
            }

            // Runs before the option loop below, so the default timer and game-over behaviours
            // also receive Game and contribute their options and theme requirements.
            AssignDefaultBehaviours();

            // Get any game-options, and sort into order (so those being mirrored appear first).
            foreach (var behaviour in behaviours) {
                // We set the Game object in each behaviour. For behaviours within a BehaviourProxy, we store the Game object at proxy level.
                // This ensures that our caching of game-behaviours has picked up the same Game object as each behaviour.
                behaviour.Game = this;
                // Options
                IEnumerable<GameOption> options = behaviour.GetOptions();
                // A behaviour may return null for its options or its requirements; in either case
                // that part is skipped.
                if (options != null) {
                    GameOptions.AddRange(options);
                }
                // Requirements
                var requirements = behaviour.GetThemeRequirements();
                if (requirements != null) {
                    // All behaviours' requirements are merged into the single ThemeCapabilities
                    // object created in the constructor.
                    ThemeRequirements.Merge(requirements);
                }
            }
            // Sorting on the boolean puts false before true, so options that need a mirror come
            // after every option that could serve as one.
            GameOptions.Sort(
                delegate(GameOption o1, GameOption o2) {
                    return o1.IsMirrorRequired.CompareTo(o2.IsMirrorRequired);
                }
            );
            
            // Finalize game-options
            for (int i = 0; i < GameOptions.Count; i++) {
                // For each option kept, every later option with the same XmlTag is pointed at it
                // through Mirror and removed; j-- re-examines the slot that the removal shifted
                // into. Example: [A(tag t), B(tag t, mirror required)] leaves [A], with B.Mirror =
                // A. Options sharing a tag must be of the same class, or construction fails.
                var option = GameOptions[i];
                for (int j = i + 1; j < GameOptions.Count; j++) {
                    var nextOption = GameOptions[j];
                    if (option.XmlTag == nextOption.XmlTag) {
                        if (option.GetType() != nextOption.GetType()) {
                            throw new InvalidOperationException("game-options can only mirror the same xmltag if they are the same type; xmltag=" + option.XmlTag + " (" + option.GetType().Name + "/" + nextOption.GetType().Name + ") in " + GetType().Name);
                        }
                        nextOption.Mirror = option;
                        GameOptions.Remove(nextOption);
                        j--;
                    }
                }
            }
            foreach (var option in GameOptions) {
                // An option still in the list that requires a mirror found no earlier option with
                // its tag, and this is treated as a construction error.
                if (option.IsMirrorRequired) {
                    throw new InvalidOperationException("a mirror was required, but not found, for game-option xmltag = " + option.XmlTag + " (" + option.GetType().Name + ") in " + GetType().Name);
                }
            }


            // Wordpad and webgame interfaces are mutually exclusive, and webfeed mode needs both a
            // request and a submit behaviour. A game with none of these gets PlayerModeEnum.None
            // and no chip panel.
            ChipPanelMode = ChipPanelEnum.None;
            if (wordpadInterfaceBehaviour != null && webgameInterfaceBehaviour != null) throw new InvalidOperationException("cannot support both webgame and wordpad interfaces in same game");
            if (wordpadInterfaceBehaviour != null) {
                PlayerMode = PlayerModeEnum.Wordpad;
                ChipPanelMode = wordpadInterfaceBehaviour.ChipPanelMode;
            }
            else if (webgameInterfaceBehaviour != null) {
                PlayerMode = PlayerModeEnum.Webgame;
                ChipPanelMode = webgameInterfaceBehaviour.ChipPanelMode;
            }
            else if (webfeedRequestBehaviour != null || webfeedSubmitBehaviour != null) {
				if (webfeedRequestBehaviour == null || webfeedSubmitBehaviour == null) throw new InvalidOperationException("both webfeed request and submit behaviours are required");
				PlayerMode = PlayerModeEnum.Webfeed;
			}
            else {
                PlayerMode = PlayerModeEnum.None;
            }

            // Rebuilt from scratch, so the list matches objectPanelBehaviours position for
            // position even after removals made during InitializeBehaviours.
            ObjectPanelTypes = new List<Type>();

            foreach (var objectPanelBehaviour in objectPanelBehaviours) {
                ObjectPanelTypes.Add(objectPanelBehaviour.ObjectPanelType);
            }
            if (webgameObjectPanelBehaviour != null) {
                WebgameObjectPanelType = webgameObjectPanelBehaviour.ObjectPanelType;
            }

            ControlInstructionList = new List<string>();
            if (inputBehaviours != null) {
                // Progress is switched to Play only while the instructions are read, so any
                // Instruction getter that depends on Progress reports its in-play value. The saved
                // state is restored afterwards.
                var savedProgress = Progress;
                Progress = ProgressEnum.Play;
                foreach (var inputBehaviour in inputBehaviours) {
                    if (inputBehaviour.Instruction != null) {
                        // Instructions are pipe-separated, and each part is added once, in the
                        // order first seen. Example: 'Drag|Click' followed by 'Click' yields
                        // [Drag, Click]. The foundExisting flag stays true unless an equal entry
                        // is already listed, and only then is the part added.
                        string[] instructions = inputBehaviour.Instruction.Split('|');

                        foreach (string instruction in instructions) {
                            bool foundExisting = true;
                            foreach (string controlInstruction in ControlInstructionList) {
                                if (controlInstruction == instruction) {
                                    foundExisting = false;
                                    break;
                                }
                            }
                            if (foundExisting) {
                                ControlInstructionList.Add(instruction);
                            }
                        }
                    }
                }
                Progress = savedProgress;

                // InputMode is Normal unless some input behaviour declares another defined mode.
                // When several do, the last one in the list wins; Test_HasInputModeClash reports
                // such combinations.
                InputMode = InputModeEnum.Normal;
                foreach (var inputBehaviour in inputBehaviours) {
                    if ((inputBehaviour.Mode != InputModeEnum.Undefined) && (inputBehaviour.Mode != InputModeEnum.Normal)) {
                        InputMode = inputBehaviour.Mode;
                    }
                }
            }
        }
        private void AssignDefaultBehaviours() {
            // If we haven't got a timer behaviour, we want to store one so that Game Behaviours can
            // work their way back through their reference World to a game object to find it
            if (timerBehaviour == null) {
                var defaultTimerBehaviour = new OptionalTimerBehaviour(TimerOnPageChangeEnum.Undefined);
                // AddBehaviour wraps every timer in a TimerBehaviourProxy tied to
                // ActivateOnNotPreview, so the cache is re-read from the list instead of keeping
                // the local instance.
                AddBehaviour(defaultTimerBehaviour);
                timerBehaviour = FindBehaviour<ITimerBehaviour>();
            }

            // If we haven't got a gameover behaviour, we want to store one so that Game Behaviours can
            // work their way back through their reference World to a game object to find it
            if (gameOverBehaviour == null) {
                var defaultGameOverBehaviour = new BasicGameOverBehaviour();
                AddBehaviour(defaultGameOverBehaviour);
                // The same pattern is used for game over. With this default in place,
                // OnGameSuccess, OnGameFail and OnGameTimeout have a target after construction.
                gameOverBehaviour = FindBehaviour<IGameOverBehaviour>();
            }
        }

        #endregion
        #region Build Interface
        /// <summary>
        /// Creates a fresh ViewModel sized for the host or webgame page count, then builds every
        /// page, or page 0 alone when the game is not paged. It returns with both
        /// ViewModel.PageIndex and the game's PageIndex at 0; the PageIndex setter also resets
        /// ActiveObjectPanel to page 0's panel.
        /// </summary>
        public ViewModel BuildAllPages(ThemeCapabilities themeCapabilities, bool isWebgameBuild) {
            var pageCount = isWebgameBuild ? WebgamePageCount : PageCount;

            ViewModel = new ViewModel(pageCount);

            if (IsPaged) {
                for (int index = 0; index < pageCount; index++) {
                    // We need to set ViewModel.PageIndex BEFORE we build the page, as behaviour may refer to it during the Build() calls.
                    ViewModel.PageIndex = index;
                    ViewModel.ClearPage();
                    BuildPage(index, themeCapabilities, isWebgameBuild);
                    ViewModel.SetPageBuilt(index, true);
                }
            }
            else {
                // An unpaged game builds page 0 only, whatever the page count reports.
                ViewModel.PageIndex = 0;
                ViewModel.ClearPage();
                BuildPage(0, themeCapabilities, isWebgameBuild);
                ViewModel.SetPageBuilt(0, true);
            }
            // Chained assignment: PageIndex is set to 0 first, and the value of that assignment
            // then goes to ViewModel.PageIndex.
            ViewModel.PageIndex = PageIndex = 0;

            return ViewModel;
        }
        /// <summary>
        /// Runs the build behaviours whose context matches the kind of build. In a host build, a
        /// behaviour tied to an object panel runs only when that panel is the one GetObjectPanel
        /// picks for this page; behaviours with no panel run on every page. In a webgame build
        /// every webgame-context behaviour runs. Example: with two host panels and a selector
        /// mapping page 3 to the second panel, a behaviour tied to the first panel is skipped for
        /// page 3.
        /// </summary>
        public void BuildPage(int pageIndex, ThemeCapabilities themeCapabilities, bool isWebgameBuild) {
			var objectPanel = isWebgameBuild ? WebgameObjectPanel : GetObjectPanel(pageIndex);
			foreach (var buildBehaviour in buildBehaviours) {
				var isBehaviourValid = (isWebgameBuild && (buildBehaviour.Context == BuildContextEnum.Webgame)) || (!isWebgameBuild && (buildBehaviour.Context == BuildContextEnum.Host));
                if (isBehaviourValid && buildBehaviour.ObjectPanelBehaviour != null) {
                    IObjectPanel myPanel;
                    if (isWebgameBuild) {
                        myPanel = WebgameObjectPanel;
                    }
                    else {
                        // A behaviour's position in objectPanelBehaviours is its index into
                        // ObjectPanels, the same pairing that GetObjectPanel uses.
                        int panelIndex = objectPanelBehaviours.IndexOf(buildBehaviour.ObjectPanelBehaviour);
                        myPanel = ObjectPanels[panelIndex];
                        if (myPanel != objectPanel) isBehaviourValid = false;
                    }
                }
				if (isBehaviourValid) {
					buildBehaviour.Build(themeCapabilities, pageIndex);
				}
			}
        }
        #endregion
        #region Copy Options
        /// <summary>
        /// Copies option values by list position. Two games of the same type get the same
        /// registrations and the same sort, so their options line up, and a value-type mismatch at
        /// any position throws. Only values are copied, not mirrors.
        /// </summary>
        public void CopyOptions(WordwallGame sourceGame) {
            if (GetType() != sourceGame.GetType()) throw new InvalidOperationException();
            // Standard options
            if (GameOptions != null) {
                // i holds the option count and loop is the index.
                for (int i = GameOptions.Count, loop = 0; loop < i; loop++) {
                    var option = GameOptions[loop];
                    var sourceOption = sourceGame.GameOptions[loop];
                    if (sourceOption.ValueType != option.ValueType) throw new InvalidOperationException();
                    option.UntypedValue = sourceOption.UntypedValue;
                }
            }
        }
        #endregion
        #region Restart / Reload
        /// <summary>
        /// Does nothing when the game has no restart tool. When several were registered, the
        /// MultiRestartToolBehaviour built in PostInitializeBehaviours is what runs.
        /// </summary>
        public void Restart() {
            if (restartToolBehaviour != null) {
                restartToolBehaviour.Run();
            }
        }
        public void RevealAnswers() {
            if (revealAnswersToolBehaviour != null) {
                revealAnswersToolBehaviour.Run();
            }
        }
        /// <summary>
        /// Asks the view to rebuild the whole game; with no view attached nothing happens.
        /// </summary>
        protected internal void HardRestart() {
            if (View != null) {
                View.OnGameEventRebuildGame();
            }
        }
        #endregion
        #region Public Interface
        /// <summary>
        /// Registration entry point for InitializeBehaviours. Build and object-panel behaviours are
        /// redirected to the host build context and may not take an activation context. Timers are
        /// wrapped in a TimerBehaviourProxy that is active outside preview, and any context passed
        /// is ignored. Other behaviours are added directly, or wrapped in the proxy for their
        /// interface when a context is given.
        /// </summary>
        protected void AddBehaviour(IBehaviour behaviour, Func<bool> activationContext = null) {
            // Check not a build behaviour
            if ((behaviour is IBuildBehaviour) || (behaviour is IObjectPanelBehaviour)) {
                if (activationContext != null) {
                    throw new InvalidOperationException("cannot use activation context with a build behaviour");
                }
                AddBehaviour(behaviour, BuildContextEnum.Host);
                return;
            }

            // The timer path returns before the duplicate check, so a second timer is not rejected
            // here.
            if (behaviour is ITimerBehaviour) {
                behaviours.Add(new TimerBehaviourProxy((ITimerBehaviour)behaviour, ActivateOnNotPreview));
                return;
            }

            // check for existing behaviour object of this type
            foreach (var existingBehaviour in behaviours) {
                // Duplicates are judged by exact runtime type against entries already in the list,
                // before any wrapping. An entry that was wrapped carries its proxy's type and is
                // compared as that type.
                if (existingBehaviour.GetType() == behaviour.GetType()) {
                    throw new InvalidOperationException("cannot add two behaviours of type " + behaviour.GetType() + " in " + GetType().Name + "; use ReplaceBehaviour instead");
                }
            }

            // Interfaces are tested in this order and the first match decides the proxy, so a
            // behaviour implementing several of them gets the earliest proxy. A behaviour whose
            // interface is not listed cannot take an activation context and throws.
            if (activationContext != null) {
                // A restart tool stays a restart tool behind its proxy, so Restart still finds it.
                if (behaviour is IRestartToolBehaviour) {
                    behaviours.Add(new RestartToolBehaviourProxy((IRestartToolBehaviour)behaviour, activationContext));
                    return;
                }
                if (behaviour is IToolBehaviour) {
                    behaviours.Add(new ToolBehaviourProxy((IToolBehaviour)behaviour, activationContext));
                    return;
                }
                if (behaviour is IDragInputBehaviour) {
                    behaviours.Add(new DragInputBehaviourProxy((IDragInputBehaviour)behaviour, activationContext));
                    return;
                }
                if (behaviour is IGestureInputBehaviour) {
                    behaviours.Add(new GestureInputBehaviourProxy((IGestureInputBehaviour)behaviour, activationContext));
                    return;
                }
                if (behaviour is ISketchInputBehaviour) {
                    behaviours.Add(new SketchInputBehaviourProxy((ISketchInputBehaviour)behaviour, activationContext));
                    return;
                }
                if (behaviour is IKeyboardInputBehaviour) {
                    behaviours.Add(new KeyboardInputBehaviourProxy((IKeyboardInputBehaviour)behaviour, activationContext));
                    return;
                }
                if (behaviour is IZoomBehaviour) {
                    behaviours.Add(new ZoomBehaviourProxy((IZoomBehaviour)behaviour, activationContext));
                    return;
                }
				if (behaviour is IPlayerStartBehaviour) {
					behaviours.Add(new PlayerStartBehaviourProxy((IPlayerStartBehaviour)behaviour, activationContext));
					return;
				}

                throw new NotImplementedException("no behaviour proxy supports " + behaviour.GetType().Name);
            }

            behaviours.Add(behaviour);
        }
        /// <summary>
        /// Registers a build or object-panel behaviour under a build context. An object-panel
        /// behaviour becomes its own associated panel and is either recorded as the webgame panel
        /// behaviour or appended to the host list, whose order fixes the panel indices. Any other
        /// associatedObjectPanel must be an object-panel behaviour. Webgame registrations cannot
        /// name a panel, since there is only one webgame panel.
        /// </summary>
        protected void AddBehaviour(IBehaviour behaviour, BuildContextEnum buildContext, IBehaviour associatedObjectPanel = null) {
            if ((buildContext == BuildContextEnum.Webgame) && (associatedObjectPanel != null)) throw new ArgumentException("don't need to specify an associatedObjectPanel as there is only one");

            if (behaviour is IObjectPanelBehaviour) {
                if (associatedObjectPanel != null) throw new ArgumentException("associatedObjectPanel not needed if behaviour is an IObjectPanelBehaviour");
                associatedObjectPanel = behaviour;
                if (buildContext == BuildContextEnum.Webgame) webgameObjectPanelBehaviour = (IObjectPanelBehaviour)behaviour;
                if (buildContext == BuildContextEnum.Host) objectPanelBehaviours.Add((IObjectPanelBehaviour)behaviour);
            }
            else if (associatedObjectPanel != null && !(associatedObjectPanel is IObjectPanelBehaviour)) {
                throw new ArgumentException();
            }

            // Only build behaviours get a decorator, which carries the context and associated
            // panel that BuildPage filters on.
            if (behaviour is IBuildBehaviour) {
                buildBehaviours.Add(new BuildBehaviourDecorator((IBuildBehaviour)behaviour, buildContext, (IObjectPanelBehaviour)associatedObjectPanel));
            }

            behaviours.Add(behaviour);
            if ((!(behaviour is IBuildBehaviour)) && (!(behaviour is IObjectPanelBehaviour))) {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Removes every behaviour assignable to typeToReplace (the new behaviour's own type by
        /// default), then adds the new one through the single-argument AddBehaviour. No activation
        /// context is applied, and build behaviours land in the host context. RemoveBehaviour
        /// throws when nothing matched, so there must be something to replace.
        /// </summary>
        protected void ReplaceBehaviour(IBehaviour behaviour, Type typeToReplace = null) {
            if (behaviour == null) {
                throw new InvalidOperationException("behaviour must be IBehaviour");
            }
            if (typeToReplace == null) {
                typeToReplace = behaviour.GetType();
            }

            RemoveBehaviour(typeToReplace);
            AddBehaviour(behaviour);
        }
        /// <summary>
        /// Matches by assignability, so a base class or interface removes everything derived from
        /// it. This covers plain entries and behaviours inside a BehaviourProxy, and also clears
        /// matching build decorators, host panel behaviours and the webgame panel behaviour. Only
        /// removals from behaviours count toward the throw-on-zero check, and cached fields set in
        /// PostInitializeBehaviours are not touched here.
        /// </summary>
        protected void RemoveBehaviour(Type typeToRemove) {
            if (typeToRemove.IsAssignableFrom(typeof(IBehaviour))) {
                throw new InvalidOperationException("type must be IBehaviour");
            }

            int count = behaviours.RemoveAll(
                b => typeToRemove.IsAssignableFrom(b.GetType())
                );

            // We can find behaviours within proxies
            count += behaviours.RemoveAll(
                    b => (b is BehaviourProxy) && typeToRemove.IsAssignableFrom(((BehaviourProxy)b).Behaviour.GetType())
                );

            buildBehaviours.RemoveAll(
                b => typeToRemove.IsAssignableFrom(b.BuildBehaviour.GetType())
                );

            objectPanelBehaviours.RemoveAll(
                b => typeToRemove.IsAssignableFrom(b.GetType())
                );

            if ((webgameObjectPanelBehaviour != null) && typeToRemove.IsAssignableFrom(webgameObjectPanelBehaviour.GetType())) {
                webgameObjectPanelBehaviour = null;
            }

            if (count == 0) {
                throw new InvalidOperationException("could not remove behaviour of type = " + typeToRemove.Name + " in " + GetType().Name);
            }
        }

        // NB Don't look for the last match; look for the first (which is probably a proxy) and that'll lead us to the real thing
        private T FindBehaviour<T>() where T : IBehaviour {
            foreach (var behaviour in behaviours) {
                if (behaviour is T) return (T)behaviour;
            }
            // Returns default(T), which is null for these interface types, when nothing matches.
            return default(T);
        }
        private List<T> FindBehaviours<T>() {
            var aBehaviours = new List<T>();
            foreach (var behaviour in behaviours) {
                if (behaviour is T) {
                    aBehaviours.Add((T)behaviour);
                }
            }
            return aBehaviours;
        }
        #endregion
        #region Internal Persistable Properties

        /// <summary>
        /// Set only by Create, before InitializeBehaviours runs; it is null when Create was called
        /// without content.
        /// </summary>
        public ContentData ContentData { get; private set; }

        public ITheme Theme { get; set; }
        public ViewModel ViewModel { get; set; }

        public ThemeCapabilities ThemeRequirements { get; private set; }
        public Register Register { get; set; }

        public List<GameOption> GameOptions { get; private set; }

        #endregion
        #region Public Persistable Properties
        /// <summary>
        /// Strips the last namespace segment, and anything after its last occurrence, from the end
        /// of the type name. Example: a type XyzGames in a namespace ending in .Games gives the
        /// region Games, LastIndexOf returns 3, and the result is Xyz. If the name does not contain
        /// the region, LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
        /// GetResourceName catches that case; this getter does not.
        /// </summary>
        public string InternalName {
            get {
                string name = GetType().Name;
                string namespaceName = GetType().Namespace;
                string regionName = namespaceName.Substring(namespaceName.LastIndexOf('.') + 1);
                int index = name.LastIndexOf(regionName);
                var sName = name.Substring(0, index);
                return sName;
            }
        }

        /// <summary>
        /// Database key of a saved GameTemplate record
        /// </summary>
        public int GlobalGameId { get; set; }

        public bool IsAvailable {
            get {
                bool isAvailable;
                if (availabiltyDictionary.TryGetValue(GetType(), out isAvailable)) {
                    return isAvailable;
                }
                return true;
            }
            set {
                // Stores the flag for the whole type in the static dictionary, not for this
                // instance alone.
                availabiltyDictionary[GetType()] = value;
            }
        }

        public virtual bool IsResumable {
            get {
                // Don't allow resume in webgame
                return PlayerMode != PlayerModeEnum.Webgame;
            }
        }

        public virtual bool IsBackgroundDraggable {
            get { return true; }
        }

        /// <summary>
        /// Only games with no player interface (PlayerModeEnum.None) count as swappable.
        /// </summary>
        public bool IsSwappable {
            get {
                return PlayerMode == PlayerModeEnum.None;
            }
        }
        /// <summary>
        /// All validity behaviours must report valid, and a game with none is valid. ValidityError
        /// returns the error of the first failing behaviour in registration order, or null when all
        /// pass.
        /// </summary>
        public bool IsValid {
            get {
                foreach (var validityBehaviour in validityBehaviours) {
                    if (!validityBehaviour.IsValid) {
                        return false;
                    }
                }
                return true;
            }
        }
        public string ValidityError {
            get {
                foreach (var validityBehaviour in validityBehaviours) {
                    if (!validityBehaviour.IsValid) {
                        return validityBehaviour.Error;
                    }
                }
                return null;
            }
        }

        private bool isToolRunning;
        public EventHandler ToolRunningChanged;
        /// <summary>
        /// ToolRunningChanged fires before the field changes, so a handler that reads IsToolRunning
        /// still sees the old value; the view is told afterwards with the new one. Setting the
        /// value it already has raises nothing.
        /// </summary>
        public bool IsToolRunning {
            get {
                return isToolRunning;
            }
            set {
                if (isToolRunning != value) {
                    // Notify proxies
                    if (ToolRunningChanged != null) {
                        ToolRunningChanged.Invoke(this, EventArgs.Empty);
                    }
                    isToolRunning = value;
                    InvokeGameEventReadyChanged();
                }
            }
        }

        private bool isPaused;
        /// <summary>
        /// A change is pushed to the timer, to the view's ready state and, through
        /// OnWebgamePauseChanged, to the webgame status. Setting the value it already has does
        /// nothing.
        /// </summary>
        public bool IsPaused {
            get {
                return isPaused;
            }
            set {
                if (isPaused != value) {
                    isPaused = value;
                    if (timerBehaviour != null) {
                        timerBehaviour.IsPaused = value;
                    }
                    InvokeGameEventReadyChanged();
                    OnWebgamePauseChanged();
                }
            }
        }
        /// <summary>
        /// Set by OnGameCommandStartAsPreview and OnGameCommandStartAsScreenshot, cleared by
        /// OnGameCommandStart. It is read by the preview activation contexts, the intro handlers,
        /// exit and stop.
        /// </summary>
        private bool isPreview;

        public bool IsContentChanged { get; set; }
        protected internal ProgressEnum Progress { get; set; }

        public List<string> ControlInstructionList { get; private set; }
        public InputModeEnum InputMode { get; private set; }
        /// <summary>
        /// Set when the intro finishes while the game is paused; OnGameCommandResume replays
        /// OnNormalIntroComplete, which clears it.
        /// </summary>
        bool introCompletePostponed = false;
        /// <summary>
        /// Timers started by OnThemeEventStartComplete; OnGameCommandStop stops them and empties
        /// the list.
        /// </summary>
        private readonly List<ThreadManager> randomFiringManagers = new List<ThreadManager>();

        /// <summary>
        /// Makes SendWebgameReview send at most once per game instance.
        /// </summary>
        private bool isWebgameReviewSent = false;



        /// <summary>
        /// Looks up GetResourceName plus 'Title'. A missing resource shows the key in square
        /// brackets instead, e.g. [GameGamesXyz] for the XyzGames example under InternalName.
        /// </summary>
        public string ReadableName {
            get {
                string rValue = Resources.ResourceManager.GetString(GetResourceName() + "Title");
                return rValue != null ? rValue : "[" + GetResourceName() + "]";
            }
        }
        public string ReadableDescription {
            get { return Localization.Resources.ResourceManager.GetString(GetResourceName() + "Description"); }
        }

        /// <summary>
        /// Also true when there are no options at all.
        /// </summary>
        public bool AreAllOptionsDefault {
            get {
                if (GameOptions != null) {
                    foreach (var option in GameOptions) {
                        if (!option.IsDefault) return false;
                    }
                }
                return true;
            }
        }

        public PlayerModeEnum PlayerMode { get; private set; }
        public ChipPanelEnum ChipPanelMode { get; private set; }

        public string DefaultTheme {
            get { return (themeBehaviour != null) ? themeBehaviour.DefaultTheme : null;  }
        }
        #endregion
        #region Behaviour Delegation

        /// <summary>
        /// Combines three-state answers: null means a behaviour abstains, any false vetoes at once,
        /// and at least one true is needed. Examples: [null, true] gives true, [null, null] gives
        /// false, [true, false] gives false. Sketching is refused while a tool runs or when there
        /// are no sketch behaviours.
        /// </summary>
        public bool OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing) {
            // Don't allow sketching if a tool is running
            if (IsToolRunning) return false;

            if ((sketchBehaviours != null) && (sketchBehaviours.Count != 0)) {
                bool isValid = false;
                foreach (var sketchBehaviour in sketchBehaviours) {
                    var isSketchValid = sketchBehaviour.OnObjectCommandSketchStart(tile, isErasing);
                    if (isSketchValid != null) {
                        if (isSketchValid.Value) {
                            isValid = true;
                        }
                        else {
                            return false;
                        }
                    }
                }
                return isValid;
            }
            return false;
        }
        /// <summary>
        /// Every sketch behaviour must agree, and the first false stops the loop. With no sketch
        /// behaviours, or while a tool runs, the erase is refused.
        /// </summary>
        public bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing) {
            // Don't allow sketching if a tool is running
            if (IsToolRunning) return false;
            
            if ((sketchBehaviours != null) && (sketchBehaviours.Count != 0)) {
                foreach (var sketchBehaviour in sketchBehaviours) {
                    if (!sketchBehaviour.OnObjectCommandSketchErase(tile, isErasing)) {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        public void OnObjectCommandSketchFinish(ISketchObjectData tile, bool isErasing) {
            // Don't allow sketching if a tool is running
            if (IsToolRunning) return;

            if (sketchBehaviours != null) {
                foreach (var sketchBehaviour in sketchBehaviours) {
                    sketchBehaviour.OnObjectCommandSketchFinish(tile, isErasing);
                }
            }
        }
        public void OnChipCommandMouseGesture(Player player, ObjectData container, GestureEnum gesture) {
            if (IsToolRunning) return;

            foreach (var chipInputBehaviour in chipInputBehaviours) {
                chipInputBehaviour.OnChipCommandMouseGesture(player, container, gesture);
            }
        }
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture) {
            if (IsToolRunning) return;

            foreach (var gestureInputBehaviour in gestureInputBehaviours) {
                gestureInputBehaviour.OnObjectCommandGestureInput(obj, gesture);
            }
        }
        /// <summary>
        /// Asks the drag behaviours in order and keeps the first non-null tile; once one claims the
        /// drag, later behaviours are not asked. Returns null, meaning no drag, while a tool runs
        /// or when no behaviour claims it.
        /// </summary>
        public TileData OnObjectCommandTileDragStart(TileData tile) {
            if (IsToolRunning) return null;

            TileData result = null;
            foreach (var dragInputBehaviour in dragInputBehaviours) {
                if (dragInputBehaviour != null) {
                    result = dragInputBehaviour.OnObjectCommandTileDragStart(tile);
                    if (result != null) {
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Move, spider drag and drop are forwarded to every drag behaviour, with no tool-running
        /// check.
        /// </summary>
        public void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets) {
            foreach (var dragInputBehaviour in dragInputBehaviours) {
                dragInputBehaviour.OnObjectCommandTileDragMove(tile, tileWidth, tileHeight, targets);
            }
        }

        public void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position) {
            foreach (var dragInputBehaviour in dragInputBehaviours) {
                dragInputBehaviour.OnObjectCommandSpiderTileDrag(tile, position);
            }
        }

        public void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets) {
            foreach (var dragInputBehaviour in dragInputBehaviours) {
                dragInputBehaviour.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);
            }
        }
        /// <summary>
        /// Conveyor and wheel input have at most one cached behaviour each, and the input is
        /// dropped when none is registered.
        /// </summary>
        public void OnObjectCommandConveyorDragUp(ConveyorData conveyor) {
            if (conveyorInputBehaviour != null) {
                conveyorInputBehaviour.OnObjectCommandConveyorDragUp(conveyor);
            }
        }
        public void OnObjectCommandConveyorDragDown(ConveyorData conveyor, double x, double y) {
            if (conveyorInputBehaviour != null) {
                conveyorInputBehaviour.OnObjectCommandConveyorDragDown(conveyor, x, y);
            }
        }
        public void OnObjectCommandConveyorDragMove(ConveyorData conveyor, double x, double y) {
            if (conveyorInputBehaviour != null) {
                conveyorInputBehaviour.OnObjectCommandConveyorDragMove(conveyor, x, y);
            }
        }
        public void OnObjectCommandWheelDragDown(double angle, double radius) {
            if (wheelInputBehaviour != null) {
                wheelInputBehaviour.OnObjectCommandWheelDragDown(angle, radius);
            }
        }
        public void OnObjectCommandWheelDragUp() {
            if (wheelInputBehaviour != null) {
                wheelInputBehaviour.OnObjectCommandWheelDragUp();
            }
        }
        public void OnObjectCommandWheelDragMove(double angle, double radius) {
            if (wheelInputBehaviour != null) {
                wheelInputBehaviour.OnObjectCommandWheelDragMove(angle, radius);
            }
        }
        /// <summary>
        /// Runs when the theme's start sequence finishes. Parts that the theme or the active panel
        /// wants visible from the start are arranged and shown instantly. The timer is started in a
        /// paused state so it does not count during the intro. The four theme random triggers are
        /// scheduled, and any progress message is cleared.
        /// </summary>
        public void OnThemeEventStartComplete() {
            var panelBehaviour = FindObjectPanelBehaviour(ActiveObjectPanel);
            // Tiles count as visible at start when either the theme or the active panel's
            // behaviour says so. panelBehaviour is dereferenced here, so ActiveObjectPanel must be
            // one of ObjectPanels.
            bool tilesVisible = Theme.IsTilesVisibleAtStart || panelBehaviour.IsTilesVisibleAtStart;
            if (Theme.IsNonTilesVisibleAtStart || tilesVisible) {
                InvokePanelEventArrange(AnimationEnum.Instant);
                InvokePanelEventAppear(AnimationEnum.Instant, tilesVisible, Theme.IsNonTilesVisibleAtStart, PlaySoundEnum.Play);
            }

            // A timer that is already running is left alone, so a repeated start sequence does not
            // restart it.
            if ((timerBehaviour != null) && !timerBehaviour.IsRunning) {
                timerBehaviour.IsPaused = true;
                timerBehaviour.Start();
            }

            StartRandomFirings(1, Theme.RandomTrigger1, Theme.RandomPeriod1);
            StartRandomFirings(2, Theme.RandomTrigger2, Theme.RandomPeriod2);
            StartRandomFirings(3, Theme.RandomTrigger3, Theme.RandomPeriod3);
            StartRandomFirings(4, Theme.RandomTrigger4, Theme.RandomPeriod4);

            // Clear progress (so it doesn't show in screenshots of tables)
            InvokeGameEventDisplayProgress(null, DisplayProgressEnum.Clear);
        }

        /// <summary>
        /// Full and rapid intros finish the same way; only the preview flag chooses the path.
        /// </summary>
        public void OnThemeEventIntroComplete() {
            if (isPreview) {
                OnPreviewIntroComplete();
                return;
            }

            OnNormalIntroComplete();
        }
        public void OnThemeEventRapidIntroComplete() {
            if (isPreview) {
                OnPreviewIntroComplete();
                return;
            }
            OnNormalIntroComplete();
        }

        /// <summary>
        /// Postponed while paused; otherwise moves to Play and starts the game proper.
        /// </summary>
        private void OnNormalIntroComplete() {
            if (IsPaused) {
                introCompletePostponed = true;
                return;
            }

            introCompletePostponed = false;
            Progress = ProgressEnum.Play;

            var panelBehaviour = FindObjectPanelBehaviour(ActiveObjectPanel);
            bool tilesVisible = Theme.IsTilesVisibleAtStart || panelBehaviour.IsTilesVisibleAtStart;
            
            // If the arrange and appear have been done earlier in the theme, don't repeat them
            if (!Theme.IsNonTilesVisibleAtStart || !tilesVisible) {
                // Shows, with animation, only the parts that OnThemeEventStartComplete did not
                // already show. Example: if tiles were visible at start and non-tiles were not,
                // the condition holds and appear gets includeTiles false and includeNonTiles true.
                // When both were visible, this step is skipped.
                InvokePanelEventArrange(AnimationEnum.Instant);
                InvokePanelEventAppear(AnimationEnum.Animated, !tilesVisible, !Theme.IsNonTilesVisibleAtStart, PlaySoundEnum.Play);
            }

            // Start the engine behaviour that specifies when the game is ready to start
            if (engineBehaviours != null) {
                // Only OnIntroComplete engines start here. Immediately engines start in
                // OnGameCommandStart and OnIntroStart engines in OnGameCommandIntro.
                foreach (var engineBehaviour in engineBehaviours) {
                    if (engineBehaviour.StartingCondition == EngineStartEnum.OnIntroComplete) {
                        engineBehaviour.StartEngine();
                    }
                }
            }

            if (PlayerMode == PlayerModeEnum.Webgame) {
                InvokeWebgameCommandGameStart();
            }

            InvokeGameEventReadyChanged();
            
            if (logBehaviour != null) {
                // previousLog is null unless this game came from Create(WordwallGame).
                logBehaviour.Initialize(previousLog);
            }

            if (timerBehaviour != null) {
                // Unpauses the timer that OnThemeEventStartComplete started in a paused state.
                timerBehaviour.IsPaused = false;
            }

            // With a zoom behaviour, that behaviour sets the zoom. Without one, a zoom event
            // carrying a one-element array that holds null is still raised.
            if (zoomBehaviour != null) {
                zoomBehaviour.Initialize(AnimationEnum.Animated);
            }
            else {
                // Some things may be listenning out for this afterwards
                InvokeObjectEventZoom((ObjectData)null, null, AnimationEnum.Instant);
            }

			if (webfeedRequestBehaviour != null) {
				webfeedRequestBehaviour.Request();
			}

            if (playerStartBehaviours != null) {
                foreach (var playerStartBehaviour in playerStartBehaviours) {
                    playerStartBehaviour.StartOfGame();
                }
            }
            if (gameProgressBehaviour != null) {
                gameProgressBehaviour.Initialize();
            }
            if (keyboardInputBehaviour != null) {
                keyboardInputBehaviour.Initialize();
            }
            if (sketchBehaviours != null) {
                foreach (var behaviour in sketchBehaviours) {
                    if (behaviour.IsToolbarVisible) {
                        InvokeGameEventSketchVisibility(true);
                        break;
                    }
                }
            }
            if (tileToolbarBehaviour != null) {
                tileToolbarBehaviour.Initialize();
            }
            if (customToolbarBehaviour != null) {
                customToolbarBehaviour.Initialize();
            }
        }

        /// <summary>
        /// Preview skips the pause postponement, engine start, webgame start, keyboard, sketch and
        /// toolbar setup. Everything appears instantly and silently, and the engines were already
        /// started by OnGameCommandStartAsPreview.
        /// </summary>
        private void OnPreviewIntroComplete() {
            Progress = ProgressEnum.Play;
            InvokePanelEventArrange(AnimationEnum.Instant);
            InvokePanelEventAppear(AnimationEnum.Instant, true, true, PlaySoundEnum.Silent);

            InvokeGameEventReadyChanged();

            if (zoomBehaviour != null) {
                zoomBehaviour.Initialize(AnimationEnum.Instant);
            }
            else {
                // Some things may be listenning out for this afterwards
                InvokeObjectEventZoom((ObjectData)null, null, AnimationEnum.Instant);
            }

			if (webfeedRequestBehaviour != null) {
				webfeedRequestBehaviour.Request();
			}

            if (logBehaviour != null) {
                logBehaviour.Initialize(previousLog);
            }
            if (playerStartBehaviours != null) {
                foreach (var playerStartBehaviour in playerStartBehaviours) {
                    playerStartBehaviour.StartOfGame();
                }
            }
            if (gameProgressBehaviour != null) {
                gameProgressBehaviour.Initialize();
            }
            if (timerBehaviour != null) {
                timerBehaviour.IsPaused = false;
            }
        }

        public void OnThemeEventRandomComplete(int index) {
            // do nothing
        }

        public void OnThemeEventGameOverComplete() {
            if (gameOverBehaviour != null) {
                gameOverBehaviour.OnThemeEventGameOverComplete();
            }
        }

        public void OnGameCommandTileToolbarSelect(TileData tile) {
            if (tileToolbarBehaviour != null) {
                tileToolbarBehaviour.OnGameCommandTileToolbarSelect(tile);
            }
        }
        
        public void OnGameCommandTileToolbarDrop(TileData tile, List<DragTarget> targets) {
            if (tileToolbarBehaviour != null) {
                tileToolbarBehaviour.OnGameCommandTileToolbarDrop(tile, targets);
            }
        }
        public void OnGameCommandTileToolbarDismiss(TileData tile) {
            if (tileToolbarBehaviour != null) {
                tileToolbarBehaviour.OnGameCommandTileToolbarDismiss(tile);
            }
        }

        /// <summary>
        /// Leaving the leaderboard only unpauses the game. Unlike OnGameCommandResume, it neither
        /// replays a postponed intro nor resumes wordpad players.
        /// </summary>
        public void OnGameCommandLeaderboardExit() {
            IsPaused = false;
        }
        public void OnGameCommandKeyboardText(char key) {
            // This is temporary, to stop keyboard inputs affecting preview smallscreens (e.g. back/escape button exiting)
            if (Progress != ProgressEnum.Play) return;
            if (IsPaused) return;

            if (keyboardInputBehaviour != null) {
                keyboardInputBehaviour.OnGameCommandKeyboardText(key);
            }
        }
        public void OnGameCommandKeyboardControl(KeyboardControlEnum keyboardControl) {
            // Temporary, to stop keyboard inputs affecting preview smallscreens
            if (Progress != ProgressEnum.Play) return;
            if (IsPaused) return;

            if (keyboardInputBehaviour != null) {
                keyboardInputBehaviour.OnGameCommandKeyboardControl(keyboardControl);
            }
        }
        /// <summary>
        /// Collects the tool menu commands, keeps the visible ones, sorts them by FunctionKey in
        /// ascending order and shows them in a corner menu titled with ReadableName.
        /// </summary>
        public void OnGameCommandRequestMenu() {
            var allCommands = GetMenuCommands();
            var visibleCommands = allCommands.FindAll(
                delegate(MenuCommand m) {
                    return (m != null) && (m.IsVisible);
                }
            );

            var iVisibleCommands = new List<IMenuCommand>(visibleCommands);
            iVisibleCommands.Sort(
                delegate(IMenuCommand a, IMenuCommand b) {
                    return a.FunctionKey.CompareTo(b.FunctionKey);
                }
            );
            InvokeGameEventShowMenu(MenuStyleEnum.Corner, ReadableName, iVisibleCommands);
        }

        /// <summary>
        /// DoesMenuCommandPausePlayers returns false, so the flag is cleared and the resume that
        /// follows reports a Resume status to webgame devices.
        /// </summary>
        public void OnGameCommandMenuExit(IMenuCommand command) {
            IgnoreWebgameNextResume = DoesMenuCommandPausePlayers((MenuCommand)command);
            OnGameCommandResume();
        }
        
        /// <summary>
        /// Disabled commands and commands without an Action do nothing. The cast requires a
        /// MenuCommand, which is what GetMenuCommands builds from.
        /// </summary>
        public void OnGameCommandMenuSelect(IMenuCommand command) {
            if (command.IsEnabled) {
                var menuCommand = (MenuCommand)command;
                if (menuCommand.Action != null) {
                    menuCommand.Action();
                }
            }
        }
        /// <summary>
        /// Reads toolBehaviours as cached at construction, which holds a MultiRestartToolBehaviour
        /// in place of several restart tools, and skips tools that have no menu command.
        /// </summary>
        private List<MenuCommand> GetMenuCommands() {
            var commands = new List<MenuCommand>();

            foreach (var behaviour in toolBehaviours) {
                var command = behaviour.MenuCommand;
                if (command != null) {
                    commands.Add(command);
                }
            }
            return commands;
        }
        /// <summary>
        /// Zero means no function key. Every enabled, visible command bound to the key runs, not
        /// only the first.
        /// </summary>
        public void OnGameCommandMenuShortcut(int functionKey) {
            if (functionKey == 0) {
                return;
            }

            var menuCommands = GetMenuCommands();
            foreach (var menuCommand in menuCommands) {
                if (menuCommand.IsEnabled && menuCommand.IsVisible && (menuCommand.FunctionKey == functionKey)) {
                    if (menuCommand.Action != null) {
                        menuCommand.Action();
                    }
                }
            }
        }

        /// <summary>
        /// Static, so shared by all games. OnGameCommandStart resets it to zero and each
        /// OnGameCommandCounter call adds one.
        /// </summary>
        public static int CommandCounter { get; private set; }

        public void OnGameCommandCounter() {
            ++CommandCounter;
        }

        /// <summary>
        /// Moves to Intro, asks the view's theme for the full or rapid intro, then starts the
        /// OnIntroStart engines.
        /// </summary>
        public void OnGameCommandIntro(bool isRapid) {
            Progress = ProgressEnum.Intro;

            if (isRapid) {
                InvokeThemeCommandRapidIntroBegin();
            }
            else {
                InvokeThemeCommandIntroBegin();
            }

            // Start the the engine behaviours that specify game-starts-with-intro
            if (engineBehaviours != null) {
                foreach (var engineBehaviour in engineBehaviours) {
                    if (engineBehaviour.StartingCondition == EngineStartEnum.OnIntroStart) {
                        engineBehaviour.StartEngine();
                    }
                }
            }
        }

        /// <summary>
        /// Clears preview mode, records the start time for DurationOfLastGame, resets the static
        /// command counter and starts the engines marked Immediately.
        /// </summary>
        public void OnGameCommandStart() {
            isPreview = false;
            StartDurationTimer();
            CommandCounter = 0;
            // Start the the engine behaviours that specify game-starts-now
            if (engineBehaviours != null) {
                foreach (var engineBehaviour in engineBehaviours) {
                    if (engineBehaviour.StartingCondition == EngineStartEnum.Immediately) {
                        engineBehaviour.StartEngine();
                    }
                }
            }
        }

        /// <summary>
        /// Preview uses the rapid intro and starts every engine at once, whatever its starting
        /// condition.
        /// </summary>
        public void OnGameCommandStartAsPreview() {
            isPreview = true;
            Progress = ProgressEnum.Intro;

            InvokeThemeCommandRapidIntroBegin();
            if (engineBehaviours != null) {
                foreach (var engineBehaviour in engineBehaviours) {
                    engineBehaviour.StartEngine();
                }
            }
        }

        /// <summary>
        /// Marks the game as preview without starting an intro or any engine; only the screenshot
        /// behaviour, if there is one, prepares the board.
        /// </summary>
        public void OnGameCommandStartAsScreenshot() {
            isPreview = true;
            Progress = ProgressEnum.Intro;
            if (screenshotBehaviour != null) {
                screenshotBehaviour.PrepareForScreenshot();
            }
        }

        public void OnGameCommandRequestExit() {
            // Previews, and games without an exit behaviour, go straight to the confirm-exit
            // event.
            if (!isPreview && (exitBehaviour != null)) {
                exitBehaviour.OnGameCommandRequestExit();
            }
            else {
                InvokeGameEventConfirmExit();
            }
        }

        /// <summary>
        /// Records the end time, stops and discards the random firings, ends the log when one
        /// exists, tells webgame devices the game stopped unless this is a preview, and stops every
        /// engine.
        /// </summary>
        public void OnGameCommandStop() {
            EndDurationTimer();
            foreach (var randomFiringManager in randomFiringManagers) {
                randomFiringManager.Stop();
            }
            randomFiringManagers.Clear();
            if (logBehaviour != null) {
                if (Log != null)
                {
                    logBehaviour.End();
                }
            }

            if (PlayerMode == PlayerModeEnum.Webgame && !isPreview) {
				InvokeWebgameCommandGameStop();
			}
            
            // End the engine behaviour when game ends
            if (engineBehaviours != null) {
                foreach (var engineBehaviour in engineBehaviours) {
                    engineBehaviour.StopEngine();
                }
            }
        }

        /// <summary>
        /// IsPaused is cleared first, so the replayed OnNormalIntroComplete does not postpone
        /// itself again. A game in GameOver returns to Play. Wordpad players with a pending resume
        /// are resumed and refreshed while Register.Players is locked.
        /// </summary>
        public void OnGameCommandResume() {
            IsPaused = false;

            if (introCompletePostponed) {
                OnNormalIntroComplete();
            }

            if (Progress == ProgressEnum.GameOver) {
                Progress = ProgressEnum.Play;
            }

            if (Register != null) {
                lock (Register.Players) {
                    foreach (var player in Register.WordpadPlayers) {
                        if (player.IsResumeAvailable) {
                            player.Resume();
                            InvokePlayerEventUpdate(player);
                        }
                    }
                }
            }
            InvokeGameEventReadyChanged();
        }
        /// <summary>
        /// Plays the menu sound and pauses the game. Every wordpad player in a zone other than the
        /// lobby is then parked in ZoneMap.Paused, and that player's device is refreshed.
        /// </summary>
        public void OnGameCommandPause() {
            
            InvokeObjectEventSound(SoundEnum.GameMenu);
            IsPaused = true;
            if (Register != null) {
                lock (Register.Players) {
                    foreach (var player in Register.WordpadPlayers) {
                        if (player.CurrentZone != null && !player.CurrentZone.IsLobby) {
                            player.Pause(ZoneMap.Paused);
                            InvokePlayerEventUpdate(player);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Ignored while a tool runs. After the page behaviour moves, the zoom is reset without
        /// animation; OnGameCommandNextPage does the same.
        /// </summary>
        public void OnGameCommandPreviousPage() {
            if (IsToolRunning) {
                return;
            }
            if (pageBehaviour != null) {
                pageBehaviour.OnGameCommandPreviousPage();
            }
            if (zoomBehaviour != null) {
                zoomBehaviour.Initialize(AnimationEnum.Instant);
            }
        }
        public void OnGameCommandNextPage() {
            if (IsToolRunning) {
                return;
            }
            if (pageBehaviour != null) {
                pageBehaviour.OnGameCommandNextPage();
            }
            if (zoomBehaviour != null) {
                zoomBehaviour.Initialize(AnimationEnum.Instant);
            }
        }
        public void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex) {
            // Command from the user while editing
            if (sketchBehaviours != null) {
                foreach (var sketchBehaviour in sketchBehaviours) {
                    sketchBehaviour.OnGameCommandSketch(isEraserMode, widthIndex, colourIndex);
                }
            }
        }
        #endregion
        #region IWordwallView delegation
        /// <summary>
        /// Only settable from outside. Every Invoke method checks it for null, so the game can run
        /// with no view attached.
        /// </summary>
        public IWordwallView View { private get; set; }

        public void InvokeGameEventKeyboardIcon(KeyboardIconEnum state) {
            if (View != null) {
                View.OnGameEventKeyboardIcon(state);
            }
        }
        public void InvokeGameEventShowMenu(MenuStyleEnum style, string title = null, List<IMenuCommand> commands = null) {
            if (View != null) {
                View.OnGameEventShowMenu(style, title, commands);
            }
        }
        public void InvokeGameEventShowToolbar(List<IMenuCommand> commands) {
            if (View != null) {
                View.OnGameEventShowToolbar(commands);
            }
        }
        public void InvokeGameEventShowTileToolbar(bool isDraggable, bool isDismissable) {
            if (View != null) {
                View.OnGameEventShowTileToolbar(isDraggable, isDismissable);
            }
        }
        public void InvokeGameEventAddToTileToolbar(TileData tile) {
            if (View != null) {
                View.OnGameEventAddToTileToolbar(tile);
            }
        }
        public void InvokeGameEventRemoveFromTileToolbar(TileData tile) {
            if (View != null) {
                View.OnGameEventRemoveFromTileToolbar(tile);
            }
        }
        public void InvokeGameEventSketchChange(bool isEraserMode, int widthIndex, int colourIndex) {
            if (View != null) {
                View.OnGameEventSketchChange(isEraserMode, widthIndex, colourIndex);
            }
        }
        /// <summary>
        /// Ready means Progress has passed PreIntro; the paused and tool-running flags are sent
        /// along with it.
        /// </summary>
        public void InvokeGameEventReadyChanged() {
            if (View != null) {
                View.OnGameEventReadyChanged(Progress > ProgressEnum.PreIntro, IsPaused, IsToolRunning);
            }
        }
        public void InvokeGameEventSketchVisibility(bool isVisible) {
            if (View != null) {
                View.OnGameEventSketchVisibility(isVisible);
            }
        }
        public void InvokeGameEventTimerChanged(int totalSeconds) {
            if (View != null) {
                View.OnGameEventTimerChanged(totalSeconds);
            }
        }
        
        public void InvokeGameEventRebuildInterface() {
            if (View != null) {
                View.OnGameEventRebuildInterface();
            }
        }
        public void InvokeGameEventPollStatusChanged(PollEnum stage, ObjectData tile = null) {
        }
        public void InvokeGameEventLeaderboard(LeaderboardResults results) {
            if (View != null) {
                View.OnGameEventLeaderboard(results);
            }
        }

        public void InvokeChipEventCreate(Player player) {
            if (View != null) {
                View.OnChipEventCreate(player);
            }
        }
        public void InvokeChipEventZoom(Player player, ChipZoomEnum followMode, double? margin = null, AnimationEnum animationMode = AnimationEnum.Animated) {
            if (View != null) {
                View.OnChipEventZoom(player, followMode, margin, animationMode);
            }
        }
        public void InvokeObjectEventZoom(ObjectData obj, double x, double y, double margin, Action onAnimationFinished = null) {
            if (View != null) {
                View.OnObjectEventZoom(obj, x, y, margin, onAnimationFinished);
            }
        }

        /// <summary>
        /// Moving the chip to null takes it off the board; the disappear sound plays only when a
        /// view exists.
        /// </summary>
        public void InvokeChipEventMoveOff(Player player) {
            if (View != null) {
                View.OnChipEventMove(player, null);
                InvokeObjectEventSound(SoundEnum.ChipDisappear, player);
            }
        }
        public void InvokeChipEventMoveLeft(Player player) {
            // ChipBays[0] is used as the left bay and ChipBays[1] as the right. The bay is read
            // before the view check, so ViewModel must exist even with no view attached.
            var obj = ViewModel.ChipBays[0];
            if (View != null) {
                View.OnChipEventMove(player, obj);
            }
        }
        public void InvokeChipEventMoveRight(Player player) {
            var obj = ViewModel.ChipBays[1];
            if (View != null) {
                View.OnChipEventMove(player, obj);
            }
        }
        public void InvokeChipEventMove(Player player, ObjectData obj) {
            if (View != null) {
                View.OnChipEventMove(player, obj);
            }
        }
        public void InvokeChipEventMove(Player player, ObjectData obj, double x, double y) {
            if (View != null) {
                View.OnChipEventMove(player, obj, x, y);
            }
        }
        /// <summary>
        /// A null zone, or a zone whose Data is not ObjectData, moves the chip to null.
        /// </summary>
        public void InvokeChipEventMove(WordpadPlayer player, Zone zoneTo) {
            if (View != null) {
                View.OnChipEventMove(player, zoneTo != null ? zoneTo.Data as ObjectData : null);
            }
        }
        /// <summary>
        /// Reward and penalty animations get matching sounds; other modes animate silently, and
        /// nothing plays without a view.
        /// </summary>
        public void InvokeChipEventAnimate(Player player, ChipAnimateEnum mode) {
            if (View != null) {
                View.OnChipEventAnimate(player, mode);
                switch (mode) {
                    case ChipAnimateEnum.SmallReward: {
                        InvokeObjectEventSound(SoundEnum.ChipMinor);
                        break;
                    }
                    case ChipAnimateEnum.BigReward: {
                        InvokeObjectEventSound(SoundEnum.ChipMajor);
                        break;
                    }
                    case ChipAnimateEnum.Penalty: {
                        InvokeObjectEventSound(SoundEnum.ChipFail);
                        break;
                    }
                }
            }
        }
        public void InvokeGameEventConfirmExit() {
            if (View != null) {
                View.OnGameEventConfirmExit();
            }
        }
        /// <summary>
        /// Relies on the view's layout, so it returns null rather than an empty list when no view
        /// is attached.
        /// </summary>
        public List<TileData> FindAdjacentTiles(TileData tile, PickerNearestMethodEnum method) {
            if (View != null) {
                return View.FindAdjacentTiles(tile, method);
            }
            return null;
        }
        public void InvokeGameEventUpdateToolbar() {
            if (View != null) {
                View.OnGameEventUpdateTools();
            }
        }

        public void InvokeGameEventDisplayProgress(string message, DisplayProgressEnum mode) {
            if (View != null) {
                View.OnGameEventDisplayProgress(message, mode);
            }
        }

        public void InvokeObjectEventUpdate(ObjectData obj) {
            if (View != null) {
                View.OnObjectEventUpdate(obj);
            }
        }
        public void InvokeObjectEventUpdateAll() {
            if (View != null) {
                foreach (var obj in ViewModel.GetAllObjects()) {
                    InvokeObjectEventUpdate(obj);
                }
            }
        }
        
        /// <summary>
        /// The ViewModel's stacking order changes even with no view attached; the view is then told
        /// to match. SendToBack works the same way.
        /// </summary>
        public void InvokeObjectEventBringToFront(ObjectData obj) {
            ViewModel.BringToTop(obj);
            if (View != null) {
                View.OnObjectEventBringToFront(obj);
            }
        }
        public void InvokeObjectEventSendToBack(ObjectData obj) {
            ViewModel.SendToBack(obj);
            if (View != null) {
                View.OnObjectEventSendToBack(obj);
            }
        }
        public void InvokeObjectEventStopSounds() {
            if (View != null) {
                View.OnObjectEventStopSounds();
            }
        }
        public void InvokeObjectEventSound(SoundEnum id, object source = null) {
            if (View != null) {
                View.OnObjectEventSound(id, source);
            }
        }
        public void InvokeObjectEventSketchUpdate(ISketchObjectData obj, StrokeLine line) {
            if (View != null) {
                View.OnObjectEventSketchUpdate(obj, line);
            }
        }
        public void InvokeObjectEventTileDragStarting(TileData tile) {
            if (View != null) {
                View.OnObjectEventTileDragStarting(tile);
            }
        }
        public void InvokeObjectEventTileDragStopped(TileData tile) {
            if (View != null) {
                View.OnObjectEventTileDragStopped(tile);
            }
        }
        public void InvokeObjectEventPreloadImage(string url) {
            if (View != null) {
                View.OnObjectEventPreloadImage(url);
            }
        }
        public void InvokeObjectEventTileCreate(TileData tile) {
            if (View != null) {
                View.OnObjectEventTileCreate(tile);
            }
        }
        public void InvokeObjectEventObjectDestroy(ObjectData obj) {
            if (View != null) {
                View.OnObjectEventObjectDestroy(obj);
            }
        }
        public void InvokeObjectEventAdornerRemove(ObjectData obj) {
            if (View != null) {
                View.OnObjectEventAdornerRemove(obj);
            }
        }
        public void InvokeObjectEventAdornerAdd(ObjectData obj) {
            if (View != null) {
                View.OnObjectEventAdornerAdd(obj);
            }
        }
        public void InvokeObjectEventTileBuzz(TileData obj) {
            if (View != null) {
                View.OnObjectEventTileBuzz(obj);
            }
        }
        public void InvokeObjectEventRebuildWheel() {
            if (wheelInputBehaviour != null) {
                wheelInputBehaviour.RebuildWheel();
            }
            if (View != null) {
                View.OnObjectEventWheelRebuild();
            }
        }
		public void InvokeObjectEventWheelMove(double wheelPosition, double wheelVelocity) {
            // Wheel motion is not passed to the view while a tool runs.
            if (!isToolRunning && View != null) {
                View.OnObjectEventWheelMove(wheelPosition, wheelVelocity);
            }
		}
        /// <summary>
        /// The single-object and params overloads funnel into the IEnumerable overload. A null
        /// object here becomes a one-element array holding null, whereas InvokeObjectEventZoomOut
        /// passes a null sequence.
        /// </summary>
        public void InvokeObjectEventZoom(ObjectData obj, double? margin = null, AnimationEnum animationMode = AnimationEnum.Animated, Action onAnimationFinished = null) {
            InvokeObjectEventZoom(new[] { obj }, margin, animationMode, onAnimationFinished);
        }
        public void InvokeObjectEventZoom(Action onAnimationFinished = null, params ObjectData[] objs) {
            InvokeObjectEventZoom((IEnumerable<ObjectData>)objs, null, AnimationEnum.Animated, onAnimationFinished);
        }
        public void InvokeObjectEventZoomOut() {
            if (View != null) {
                View.OnObjectEventZoom((IEnumerable<ObjectData>)null, null, AnimationEnum.Animated, null);
            }
        }
        public void InvokeObjectEventZoom(IEnumerable<ObjectData> objects, double? margin = null, AnimationEnum animationMode = AnimationEnum.Animated, Action onAnimationFinished = null) {
            if (View != null) {
                View.OnObjectEventZoom(objects, margin, animationMode, onAnimationFinished);
            }
        }
        public void InvokeThemeCommandIntroBegin() {
            if (View != null) {
                View.OnThemeCommandIntroBegin();
            }
        }
        public void InvokeThemeCommandEndAll() {
            if (View != null) {
                View.OnThemeCommandEndAll();
            }
        }
        public void InvokeThemeCommandGameOver(GameStatusEnum reason) {
            if (View != null) {
                View.OnThemeCommandGameOver(reason);
            }
        }
        public void InvokeThemeCommandRandom(int index) {
            if (View != null) {
                View.OnThemeCommandRandom(index);
            }
        }
        public void InvokeThemeCommandRapidIntroBegin() {
            if (View != null) {
                View.OnThemeCommandRapidIntroBegin();
            }
        }
        public void InvokePanelEventCamera(CameraEnum cameraEffect) {
            if (View != null) {
                View.OnPanelEventCamera(cameraEffect);
            }
        }
        public void InvokePanelEventAdjustViewportEngine(string parameter, object value) {
            if (View != null) {
                View.OnPanelEventAdjustViewportEngine(parameter, value);
            }
        }
        public void InvokePanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode) {
            if (View != null) {
                View.OnPanelEventAppear(animationMode, includeTiles, includeNonTiles, soundMode);
            }
        }
        public void InvokePanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode) {
            if (View != null) {
                View.OnPanelEventFlip(animationMode, soundMode);
            }
        }
        public void InvokePanelEventArrange(AnimationEnum animationMode = AnimationEnum.Animated) {
            if (View != null) {
                View.OnPanelEventArrange(animationMode);
            }
        }
        public bool InvokePanelEventTryArrange(ObjectData obj) {
            // Reports false when no view is attached.
            return (View != null) && View.OnPanelEventTryArrange(obj);
        }
        /// <summary>
        /// Steps in order: clear keyboard focus; switch ActiveObjectPanel to the new page's panel
        /// before the view is told, so the view receives that panel; let the progress and timer
        /// behaviours react; stop sounds; then reset the zoom.
        /// </summary>
        public void InvokePanelEventPage(int pageIndex, bool forceRefresh = false) {
            SetKeyboardFocus(null);
            ActiveObjectPanel = GetObjectPanel(pageIndex);
            if (View != null) {
                View.OnPanelEventPage(pageIndex, ActiveObjectPanel, forceRefresh);
            }
            if (gameProgressBehaviour != null) {
                gameProgressBehaviour.OnPageChange();
            }
            if (timerBehaviour != null) {
                timerBehaviour.OnPageChange();
            }
            InvokeObjectEventStopSounds();
            if (zoomBehaviour != null) {
                zoomBehaviour.Initialize(AnimationEnum.Animated);
            }
        }
        public void SortTilesByPosition(ref List<TileData> tiles) {
            if (View != null) {
                View.SortTilesByPosition(ref tiles);
            }
        }

        /// <summary>
        /// Schedules theme random animation number index. Regular raises it on every execution, and
        /// Random raises it with a 1-in-4 chance, since Next(4) returns 0 to 3; any other trigger
        /// schedules nothing. The manager is created with int.MaxValue as its count and is kept so
        /// that OnGameCommandStop can stop it; the index travels in the manager's Object and is
        /// unboxed in the handler.
        /// </summary>
        private void StartRandomFirings(int index, RandomEnum trigger, int duration) {
            ThreadManager mgr = null;
            switch (trigger) {
                case RandomEnum.Regular: {
                    mgr = new ThreadManager(duration, int.MaxValue, ThreadProtectionEnum.Page) {
                        Object = index
                    };
                    mgr.Execute += delegate(object s, ThreadEventArgs e) {
                        InvokeThemeCommandRandom((int)e.Object);
                    };
                    break;
                }
                case RandomEnum.Random: {
                    mgr = new ThreadManager(duration, int.MaxValue, ThreadProtectionEnum.Page) {
                        Object = index
                    };
                    mgr.Execute += delegate(object s, ThreadEventArgs e) {
                        if ((new Random()).Next(4) == 0) {
                            InvokeThemeCommandRandom((int)e.Object);
                        }
                    };
                    break;
                }
            }
            if (mgr != null) {
                randomFiringManagers.Add(mgr);
                mgr.Start();
            }
        }
        #endregion
        #region Helpers

        /// <summary>
        /// Builds 'Game' + last namespace segment + the type name cut before that segment; e.g.
        /// XyzGames in a namespace ending in .Games gives GameGamesXyz. Any exception, such as the
        /// segment missing from the name, yields a marker string with the name and namespace joined
        /// by pipes instead of throwing.
        /// </summary>
        private string GetResourceName() {
            var name = GetType().Name;
            var namespaceName = GetType().Namespace;
            try {
                var regionName = namespaceName.Substring(namespaceName.LastIndexOf('.') + 1);
                var index = name.LastIndexOf(regionName);
                var sName = name.Substring(0, index);
                return "Game" + regionName + sName;
            } catch (Exception) {
                return "GameResourceNameError|" + name + "|" + namespaceName;
            }
        }
        #endregion

        #region Other Behaviour delegation

        /// <summary>
        /// gameOverBehaviour is filled by AssignDefaultBehaviours, so after construction these
        /// calls reach at least the basic behaviour.
        /// </summary>
        public void OnGameSuccess() {
            if (gameOverBehaviour != null) {
                gameOverBehaviour.OnGameSuccess();
            }
        }

        public void OnGameFail() {
            if (gameOverBehaviour != null) {
                gameOverBehaviour.OnGameFail();
            }
        }

        public void OnGameTimeout() {
            if (gameOverBehaviour != null) {
                gameOverBehaviour.OnGameTimeout();
            }
        }
        #endregion

        #region page Behaviour delegation
        /// <summary>
        /// Without a page behaviour it reads 0, and a write only resyncs ActiveObjectPanel. With
        /// one, the setter writes through and then resyncs the panel for the new index.
        /// </summary>
        public int PageIndex {
            get {
                if (pageBehaviour != null) {
                    return pageBehaviour.PageIndex;
                }
                return 0;
            }
            set {
                if (pageBehaviour != null) {
                    pageBehaviour.PageIndex = value;
                }

                // Keep our panel in synch
                ActiveObjectPanel = GetObjectPanel(value);
            }
        }
        public bool HasPageIndex {
            get {
                return (pageBehaviour != null) && pageBehaviour.HasIndex;
            }
        }
        public bool IsPaged {
            get {
                return (pageBehaviour != null) && pageBehaviour.IsPaged;
            }
        }
        public int PageCount {
            get {
                if (pageBehaviour != null) {
                    return pageBehaviour.PageCount;
                }
                return 0;
            }
        }

        /// <summary>
        /// BuildAllPages sizes webgame builds by this count and host builds by PageCount; both are
        /// 0 without a page behaviour.
        /// </summary>
        public int WebgamePageCount {
            get {
                if (pageBehaviour != null) {
                    return pageBehaviour.WebgamePageCount;
                }
                return 0;
            }
        }
        public bool CanAddPage {
            get {
                return (pageBehaviour != null) && pageBehaviour.CanAddPage;
            }
        }
        public bool CanRemovePage {
            get {
                return (pageBehaviour != null) && pageBehaviour.CanRemovePage;
            }
        }
        public void OnPageJump(int pageIndex) {
            if (pageBehaviour != null) {
                pageBehaviour.OnPageJump(pageIndex);
            }
        }
        public void OnPageAdd() {
            if (pageBehaviour != null) {
                pageBehaviour.OnPageAdd();
            }
        }
        public void OnPageRemove() {
            if (pageBehaviour != null) {
                pageBehaviour.OnPageRemove();
            }
        }
        #endregion
        #region Webgame
        public WebgameInterface WebgameInterface { get; private set; }
        public void InvokeWebgameCommandGameStart() {
            if (WebgameInterface != null) {
                WebgameInterface.OnWebgameEventGameStart();
            }
        }
        public void InvokeWebgameCommandGameStop() {
            if (WebgameInterface != null) {
                WebgameInterface.OnWebgameEventGameStop();
            }
        }
        public void InvokeWebgameCommandGamePage(int page) {
            if (WebgameInterface != null) {
                WebgameInterface.OnWebgameEventGamePage(page);
            }
        }
        public void InvokeWebgameCommandGameReview(PlayerOptionValue[] data) {
            if (WebgameInterface != null) {
                WebgameInterface.OnWebgameEventGameReview(data);
            }
        }

        public void InvokeWebgameCommandGameStatus(GameStatusEnum status, WebgamePlayer player = null) {
            if (WebgameInterface != null) {
                WebgameInterface.OnWebgameEventGameStatus(status,player);
            }
        }
        public void InvokeWebgameCommandGameObjectStatus(int index, ObjectStatusEnum status) {
            if (WebgameInterface != null) {
                WebgameInterface.OnWebgameEventGameObjectStatus(index, status);
            }
        }
        /// <summary>
        /// Needs a webgame interface behaviour. Building this interface clears any wordpad
        /// interface, and BuildWordpadInterface does the reverse, so at most one of the two is set.
        /// </summary>
        public WebgameInterface BuildWebgameInterface() {
            WebgameInterface = webgameInterfaceBehaviour.CreateInterface();
            WordpadInterface = null;
            return WebgameInterface;
        }
        /// <summary>
        /// Replaces the Register with a new one holding players 1 to 12. Each is initialised,
        /// getting a chip when the game shows chips, and started through OnWebgameCommandStart,
        /// which also runs the player-start behaviours.
        /// </summary>
        public void CreateWebgameDemoPlayers() {
            Register = new Register();

            for (int index = 1; index <= 12; index++) {
                var newPlayer = Register.CreateWebgamePlayer(index);
                InitializePlayer(newPlayer);
                OnWebgameCommandStart(newPlayer.ChipId);
            }
        }

        private bool DoesMenuCommandPausePlayers(MenuCommand command) {
            return false;
        }

        /// <summary>
        /// A pause reports Pause to webgame devices only during Play, and it clears the one-shot
        /// IgnoreWebgameNextResume flag. An unpause reports Resume unless that flag was set, in
        /// which case the flag is consumed instead.
        /// </summary>
        private void OnWebgamePauseChanged() {
            if (this != null) {
                if (IsPaused) {
                    if (Progress == ProgressEnum.Play) {
                        InvokeWebgameCommandGameStatus(GameStatusEnum.Pause);
                    }
                    IgnoreWebgameNextResume = false;
                }
                else {
                    if (IgnoreWebgameNextResume) {
                        IgnoreWebgameNextResume = false;
                    }
                    else {
                        InvokeWebgameCommandGameStatus(GameStatusEnum.Resume);
                    }
                }
            }
        }

        /// <summary>
        /// A chip is created only when the game shows chips and the player does not have one yet.
        /// </summary>
        public void InitializePlayer(WebgamePlayer newPlayer) {
            if (ChipPanelMode != ChipPanelEnum.None && newPlayer.Chip == null) {
                InvokeChipEventCreate(newPlayer);
            }
        }
        /// <summary>
        /// The render behaviour itself serves as the settings object; null when none was
        /// registered.
        /// </summary>
        public IRenderSettings RenderSettings {
            get {
                if (renderBehaviour != null) {
                    return renderBehaviour;
                }
                return null;
            }
        }

        public bool IgnoreWebgameNextResume { get; set; }
        public bool IsPreloading { get; set; }
        #endregion
        #region Log

        // NB The Log only works whilst the game is in Webgame mode i.e. other players won't be able to see the logs
        // unless the game is in Webgame mode
        public LogData Log {
            get { return logBehaviour != null ? logBehaviour.LogData : null; }
        }

        public void LogRestart() {
            if (logBehaviour != null) {
                logBehaviour.Restart();
            }
        }

        public void LogSupercede() {
            if (logBehaviour != null) {
                logBehaviour.Supercede();
            }
        }
        public void LogTimerExpired() {
            if (logBehaviour != null) {
                logBehaviour.TimerExpired();
            }
        }

        public bool IsPlayerLoggingEnabled {
            get { return logBehaviour != null; }
        }

        public LeaderboardResults GetLeaderboardResults() {
            if (logBehaviour != null) {
                return logBehaviour.GetLeaderboardResults();
            }
            return null;
        }

        /// <summary>
        /// Requires a log behaviour and at least one player in the Register, in addition to the log
        /// behaviour's own check.
        /// </summary>
        public bool HasLeaderboardResults {
            get {
                if (logBehaviour != null) {
                    bool hasPlayers = Register != null && Register.Players.Count != 0;
                    return hasPlayers && logBehaviour.HasLeaderboardResults;
                }
                return false;
            }
        }

        public bool CanCreateResultsGraph {
            get { return logBehaviour != null && logBehaviour.CanCreateResultsGraph; }
        }

        /// <summary>
        /// Returns a GraphTemplate filled with the log's graph data for the given context. Returns
        /// null when there is no log, graphs are not supported, or the log returns no data.
        /// </summary>
        public Template CreateResultsGraph(int contextIndex) {
            if (logBehaviour != null && CanCreateResultsGraph) {
                var graphTemplate = new GraphTemplate();
                var graphData = logBehaviour.GetResultsGraphData(contextIndex);
                if (graphData == null) {
                    return null;
                }
                graphTemplate.ContentData.CopyItems(graphData);
                return graphTemplate;
            }
            return null;
        }

        /// <summary>
        /// Sends at most once: the log is refreshed and its review rows are post-processed. The
        /// sent flag is set only after a list was produced, so an exception while building the
        /// review is swallowed and leaves a later call free to try again.
        /// </summary>
        public void SendWebgameReview() {
            if (logBehaviour != null && Log != null && !isWebgameReviewSent) {
                Log.Refresh(this);
                List<PlayerOptionValue> logPOVList;

                try {
                    logPOVList = logBehaviour.GetWebgameReview();
                    RemoveEscapeStrings(logPOVList);
                }
                catch (Exception) {
                    logPOVList = null;
                }

                if (logPOVList != null) {
                    isWebgameReviewSent = true;
                    InvokeWebgameCommandGameReview(logPOVList.ToArray());
                }
            }
        }

        /// <summary>
        /// Edits option values in place and skips null values. Each backslash is doubled, so a\b
        /// becomes a\\b.
        /// </summary>
        private void RemoveEscapeStrings(IEnumerable<PlayerOptionValue> data) {
            foreach (var pov in data) {
                foreach (var ov in pov.Data) {
                    if (ov.Value != null) {
                        ov.Value = ov.Value.Replace("{", "{"); ;
                        ov.Value = ov.Value.Replace("}", "}");
                        ov.Value = ov.Value.Replace(@"\", @"\\");
                    }
                }
            }
        }

        #endregion

        #region WebgameCommands from Device

        /// <summary>
        /// An id with no matching player gets a new one. The Joined counter rises once per player,
        /// guarded by IsJoined, so a repeated join does not count twice.
        /// </summary>
        public void OnWebgameCommandJoin(int playerId) {
            var webgamePlayer = Register.FindWebgamePlayer(playerId);
            if (webgamePlayer == null) {
                webgamePlayer = Register.CreateWebgamePlayer(playerId);
            }
            if (!webgamePlayer.IsJoined) {
                InitializePlayer(webgamePlayer);
                Register.Joined += 1;
                webgamePlayer.IsJoined = true;
            }
        }
        /// <summary>
        /// Disconnects and setup failures show the connection-error message and a reconnect shows
        /// the connection-OK message, both at low priority; other errors are ignored.
        /// </summary>
        public void OnWebgameCommandError(WebgameErrorEnum error) {
            switch (error) {
                case WebgameErrorEnum.UpdateDisconnect:
                case WebgameErrorEnum.SetupError:
                case WebgameErrorEnum.SetupFatal:
                    InvokeGameEventDisplayProgress(Localization.Resources.WebgameConnectionError, DisplayProgressEnum.LowPriority);
                    break;
                case WebgameErrorEnum.UpdateReconnect:
                    InvokeGameEventDisplayProgress(Localization.Resources.WebgameConnectionOk, DisplayProgressEnum.LowPriority);
                    break;
            }
        }
        /// <summary>
        /// Clears IsPreloading whatever the argument is.
        /// </summary>
        public void OnWebgameCommandPreload(bool isPreloaded) {
            IsPreloading = false;
        }
        /// <summary>
        /// The Started count rises once per known player. Player-start behaviours are told even
        /// when the id was not found, in which case they receive null.
        /// </summary>
        public void OnWebgameCommandStart(int playerId) {
            var webgamePlayer = Register.FindWebgamePlayer(playerId);
            if (webgamePlayer != null && !webgamePlayer.IsStarted) {
                Register.Started += 1;
                webgamePlayer.IsStarted = true;
            }
            if (playerStartBehaviours != null) {
                foreach (var playerStartBehaviour in playerStartBehaviours) {
                    playerStartBehaviour.Start(webgamePlayer);
                }
            }
        }
        public void OnWebgameCommandLeave(int playerId) {
            var webgamePlayer = Register.FindWebgamePlayer(playerId);
            if (webgamePlayer != null) {
                // A leave-request without a join-request (or vice-versa)
                // will occur if the device app starts mid-game, or websockets fail to open in time.
                // The app needs to establish websocket before sending request.
                if (webgamePlayer.IsJoined) {
                    // Counters only drop for flags that were set, so Joined and Started stay in
                    // step with the players' flags.
                    Register.Joined -= 1;
                    webgamePlayer.IsJoined = false;
                }
                if (webgamePlayer.IsStarted) {
                    Register.Started -= 1;
                    webgamePlayer.IsStarted = false;
                }
            }
        }
        /// <summary>
        /// Copies the name and unique id from the first identity whose Guid equals pickGuid. An
        /// unknown player or an unmatched guid changes nothing.
        /// </summary>
        public void OnWebgameCommandPick(int playerId, string pickGuid) {
            var webgamePlayer = Register.FindWebgamePlayer(playerId);
            if (webgamePlayer != null) {
                foreach (PlayerIdentity identity in Register.Identities) {
                    if (identity.Guid == pickGuid) {
                        webgamePlayer.Forename = identity.Forename;
                        webgamePlayer.Surname = identity.Surname;
                        webgamePlayer.UniqueId = identity.UniqueId;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Null arguments leave the existing values in place, so one field can be updated without
        /// touching the others.
        /// </summary>
        public void OnWebgameCommandName(int playerId, string forename, string surname, string uniqueId) {
            var webgamePlayer = Register.FindWebgamePlayer(playerId);
            if (webgamePlayer != null) {
                if (forename != null) webgamePlayer.Forename = forename;
                if (surname != null) webgamePlayer.Surname = surname;
                if (uniqueId != null) webgamePlayer.UniqueId = uniqueId;
            }
        }
        /// <summary>
        /// Each webgame submission is forwarded to every player-submit behaviour, in registration
        /// order.
        /// </summary>
        public void OnWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitPin(selection, x, y, answer, playerId);
            }
        }

        public void OnWebgameCommandSubmitBuzz(int? page, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitBuzz(page, playerId);
            }
        }

        public void OnWebgameCommandSubmitAnswer(int choice, string answer, bool isCorrect, int? page, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitAnswer(choice, answer, isCorrect, page, playerId);
            }
        }

        public void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitChoice(choice, page, playerId);
            }
        }

        public void OnWebgameCommandSubmitChoices(int[] choices, int? page, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitChoices(choices, page, playerId);
            }
        }

        public void OnWebgameCommandSubmitText(string text, int? page, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitText(text, page, playerId);
            }
        }

        public void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWebgameCommandSubmitSketch(mode, lines, page, playerId);
            }
        }
        #endregion

        #region Wordpad

        public WordwallWordpadInterface WordpadInterface { get; set; }


        /// <summary>
        /// Packets go to the wordpad interface only and are dropped when none has been built.
        /// </summary>
        public void InvokeInDataPacket(DataPacket packet) {
            if (WordpadInterface != null) {
                WordpadInterface.OnWordpadDevicePacket(packet);
            }
        }

        public void InvokeGameEventShutdown() {
            if (WordpadInterface != null) {
                WordpadInterface.OnGameEventShutdown();
            }
        }
        public void InvokePlayerEventUpdate(WordpadPlayer player, object hint = null) {
            if (WordpadInterface != null) {
                WordpadInterface.OnWordpadEventUpdate(player, hint);
            }
        }

        public WordwallWordpadInterface BuildWordpadInterface() {
            WordpadInterface = wordpadInterfaceBehaviour.CreateInterface();
            WebgameInterface = null;
            return WordpadInterface;
        }

        /// <summary>
        /// Replaces ZoneMap with an empty one and lets every zone-map behaviour populate it.
        /// Wordpad commands that read ZoneMap.Progress or ZoneMap.Paused dereference ZoneMap, so
        /// this has to run before them.
        /// </summary>
        public void BuildZoneMap() {
            ZoneMap = new ZoneMap();
            foreach (var zoneMapBehaviour in zoneMapBehaviours) {
                zoneMapBehaviour.Build();
            }
        }

        public ZoneMap ZoneMap { get; set; }

        /// <summary>
        /// Builds the zone map, then creates players with chip ids 1 to 12 directly rather than
        /// through the Register, initialising and starting each one.
        /// </summary>
        public void CreateWordpadDemoPlayers() {
            BuildZoneMap();

            for (int index = 1; index <= 12; index++) {
                var newPlayer = new WordpadPlayer {ChipId = index};
                InitializePlayer(newPlayer);
                OnWordpadCommandStart(newPlayer);
            }
        }

        /// <summary>
        /// Resets the player's game data and marks IsNoGame when this game is a WordpadNoGame;
        /// OnWordpadCommandStart clears it again. It records whether a name is already known and
        /// creates a chip when the game shows chips and the player has none.
        /// </summary>
        public void InitializePlayer(WordpadPlayer newPlayer) {
            newPlayer.ClearGameData();
            newPlayer.IsNoGame = this is WordpadNoGame;
            newPlayer.NameEntered = newPlayer.HasForenameOrSurname();
            if (ChipPanelMode != ChipPanelEnum.None && newPlayer.Chip == null) {
                InvokeChipEventCreate(newPlayer);
            }
        }
        #endregion
        #region Wordpad DeviceCommands

        public void OnWordpadCommandReload(WordpadPlayer player) {
            player.RestoreReload();
            InvokePlayerEventUpdate(player);
        }

        /// <summary>
        /// With no progress zone, the player is sent to the lobby through the submit behaviours,
        /// keeping its identity. Otherwise the player is placed in ZoneMap.Progress and the device
        /// is refreshed.
        /// </summary>
        public void OnWordpadCommandLoad(WordpadPlayer player) {
            if (ZoneMap.Progress == null) {
                OnWordpadCommandLobby(player, false);
            }
            else {
                player.CurrentZone = ZoneMap.Progress;
                InvokePlayerEventUpdate(player);
            }
        }
        /// <summary>
        /// Three cases: a node already bound to a player (a reconnect), a new node matching a known
        /// player by MAC address (which is then bound to it), or an unknown node (a new player is
        /// created). New and unnamed players are initialised and loaded; a named player is loaded
        /// only if it has no zone, and gets a chip if missing. Joined counts each player once via
        /// IsJoined.
        /// </summary>
        public void OnWordpadCommandJoinSession(WordpadDeviceNode deviceNode, bool isFirstAttempt) {
            // Test if the player already has a relationship with a device
            var player = deviceNode.WordpadPlayer;
            if (player == null) {
                // Test for a player record linked with this macaddress (created earlier from a storage device maybe)
                player = Register.FindWordpadPlayer(deviceNode.MacAddress);
                if (player != null) {
                    player.AttachDeviceNode(deviceNode);
                    if (!player.NameEntered) {
                        InitializePlayer(player);
                        OnWordpadCommandLoad(player);
                    }
                    else {
                        if (player.CurrentZone == null) {
                            OnWordpadCommandLoad(player);
                        }
                        else {
                            InvokePlayerEventUpdate(player);
                        }
                        if (ChipPanelMode != ChipPanelEnum.None && player.Chip == null) {
                            InvokeChipEventCreate(player);
                        }
                    }
                    if (!player.IsJoined) {
                        Register.Joined += 1;
                        player.IsJoined = true;
                    }
                }
                else {
                    player = Register.CreateWordpadPlayer(deviceNode);
                    InitializePlayer(player);
                    OnWordpadCommandLoad(player);
                    if (!player.IsJoined) {
                        Register.Joined += 1;
                        player.IsJoined = true;
                    }
                }
            }
            else {
                // Record a reload for this player
                if (!isFirstAttempt) {
                    // Retries from the same device count as reloads; the first attempt does not.
                    player.RecordReload();
                }

                // A player with no zone, or with a reload available, is loaded again. Otherwise
                // the device is only refreshed, and when there is no progress zone the player is
                // counted as loaded once.
                if (player.CurrentZone == null || player.IsReloadAvailable) {
                    OnWordpadCommandLoad(player);
                }
                else {
                    InvokePlayerEventUpdate(player);
                    if (ZoneMap.Progress == null && !player.IsLoaded) {
                        Register.Loaded += 1;
                        player.IsLoaded = true;
                    }
                }
            }
        }

        public void OnWordpadCommandRequestUpdate(WordpadDeviceNode node) {
            if ((node == null) || (node.Player == null)) {
                return;
            }
            InvokePlayerEventUpdate(node.WordpadPlayer);
        }

        // indicates player has viewed the game and can make inputs
        public void OnWordpadCommandStart(WordpadPlayer player) {
            // Loaded and Started each rise once per player because of the flags. IsNoGame is
            // cleared, and then the player-start behaviours are notified.
            if (!player.IsLoaded) {
                player.IsLoaded = true;
                Register.Loaded += 1;
            }
            if (!player.IsStarted) {
                player.IsStarted = true;
                Register.Started += 1;
            }

            player.IsNoGame = false;

            // Pass it on to the behaviours that need to know this kinda thing
            if (playerStartBehaviours != null) {
                foreach (var playerStartBehaviour in playerStartBehaviours) {
                    playerStartBehaviour.Start(player);
                }
            }
        }
        /// <summary>
        /// dropIdentity is passed through unchanged; OnWordpadCommandLoad calls this with false.
        /// </summary>
        public void OnWordpadCommandLobby(WordpadPlayer player, bool dropIdentity) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWordpadCommandLobby(player, dropIdentity);
            }
        }
        public void OnWordpadCommandNext(WordpadPlayer player) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWordpadCommandNext(player);
            }
        }
        public void OnWordpadCommandPrevious(WordpadPlayer player) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnWordpadCommandPrevious(player);
            }
        }

        public void OnPlayerCommandNavigate(WordpadPlayer player, NavigateEnum direction) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandNavigate(player, direction);
            }
        }
        public void OnPlayerCommandSelect(WordpadPlayer player, SelectEnum selectionChange) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandSelect(player, selectionChange);
            }
        }
        public void OnPlayerCommandPoll(WordpadPlayer player, int index) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandPoll(player, index);
            }
        }

        public void OnPlayerCommandSubmitText(WordpadPlayer player, string textContent, int fieldIndex) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandSubmitText(player, textContent, fieldIndex);
            }
        }

        public void OnPlayerCommandSubmitChoices(WordpadPlayer player, bool[] isChecked, int selectedIndex) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandSubmitChoices(player, isChecked, selectedIndex);
            }
        }

        public void OnPlayerCommandSubmitScale(WordpadPlayer player, int position) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandSubmitScale(player, position);
            }
        }

        public void OnPlayerCommandPageUp(WordpadPlayer player) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandPageUp(player);
            }
        }
        public void OnPlayerCommandPageDown(WordpadPlayer player) {
            foreach (var playerSubmitBehaviour in playerSubmitBehaviours) {
                playerSubmitBehaviour.OnPlayerCommandPageDown(player);
            }
        }
        #endregion

        #region Persistence
        /// <summary>
        /// Reads at most 100 elements and stops early when GoToElement finds none. The type
        /// attribute is read before the content, because ReadElementContentAsString moves the
        /// reader past the element. Only option elements are parsed, into the existing GameOptions,
        /// so the options must already have been collected by Create.
        /// </summary>
        public void Read(System.Xml.XmlTextReader xml) {
            for (int i = 0; i < 100; i++) {
                var element = xml.GoToElement(null, Properties.Xml.GameElement);
                if (ReferenceEquals(element, null)) return;

                // The name specifies the type
                var type = xml.GetAttribute(Properties.Xml.TypeAttribute);

                // Read the inner value as a string; including markup
                var value = xml.ReadElementContentAsString();
                if (element == Properties.Xml.OptionElement) {
                    GameOption.ParseOption(GameOptions, value, type);
                }
            }
        }
        /// <summary>
        /// Writes one game element whose type attribute holds InternalGameId in decimal and whose
        /// content comes from GameOption.WriteOptions.
        /// </summary>
        public void Write(System.Xml.XmlTextWriter xml) {
            xml.WriteStartElement(Properties.Xml.GameElement);
            xml.WriteAttributeString(Properties.Xml.TypeAttribute, InternalGameId.ToString());

            // Options
            GameOption.WriteOptions(GameOptions, xml);

            xml.WriteEndElement();

        }
        #endregion

        #region Testing
        public string Test_GetResourceName() {
            return GetResourceName();
        }
        public string Test_HasPaginationAndTimerAction() {
            // if we have pagination, we must handle the way we react to page changes
            if ((pageBehaviour != null) && (timerBehaviour != null) && (timerBehaviour.ActionOnPageChange == TimerOnPageChangeEnum.Undefined)) {
                // Returns a description of the problem, or null when the check passes; the other
                // Test_ methods follow the same convention.
                return GetType().Name + " is paginated but has timerBehaviour.ActionOnPageChanged = TimerOnPageChangeEnum.Undefined";
            }
            return null;
        }
        /// <summary>
        /// Compares each build decorator with every earlier one. A build behaviour type may appear
        /// once per context, for example once for Host and once for Webgame, but not twice in the
        /// same context.
        /// </summary>
        public string Test_NoDuplicateBuildBehaviours() {
            for (int j = 1; j < buildBehaviours.Count; j++) {
                var behaviour = buildBehaviours[j];
                for (int i = 0; i < j; ++i) {
                    var earlierBehaviour = buildBehaviours[i];
                    if (behaviour.BuildBehaviour.GetType() == earlierBehaviour.BuildBehaviour.GetType() && behaviour.Context == earlierBehaviour.Context) {
                        return "two instances of type=" + behaviour.BuildBehaviour.GetType().Name + " and context=" + behaviour.Context + " in " + GetType().Name;
                    }
                }
            }
            return null;
        }

        public string Test_HasObjectPanelBehaviour() {
            // Every game should have an object panel behaviour
            if ((objectPanelBehaviours == null) || (objectPanelBehaviours.Count == 0)) {
                return GetType().Name + " has no objectpanel behaviour";
            }
            return null;
        }

        /// <summary>
        /// Pairs in which either mode is Undefined are skipped. Of the rest, only Normal with
        /// Normal and Multi with Normal pass, so Multi with Multi, or Normal with any mode other
        /// than Normal or Multi, is reported. The first offending pair is named.
        /// </summary>
        public string Test_HasInputModeClash() {
            // Check for input clash - games should not have multiple input behaviours unless the input mode is "None" or "Multi"
            foreach (var inputBehaviour1 in inputBehaviours) {
                foreach (var inputBehaviour2 in inputBehaviours) {
                    if (inputBehaviour1 != inputBehaviour2 && (inputBehaviour1.Mode != InputModeEnum.Undefined) && (inputBehaviour2.Mode != InputModeEnum.Undefined)) {
                        var inputModesAreCompatible =
                            (inputBehaviour1.Mode == InputModeEnum.Multi && inputBehaviour2.Mode == InputModeEnum.Normal) ||
                            (inputBehaviour2.Mode == InputModeEnum.Multi && inputBehaviour1.Mode == InputModeEnum.Normal) ||
                            (inputBehaviour2.Mode == InputModeEnum.Normal && inputBehaviour1.Mode == InputModeEnum.Normal);
                        if (!inputModesAreCompatible) {
                            return "input mode of " + inputBehaviour1.GetType().Name + " (" + inputBehaviour1.Mode + ") clashes with " +
                                   inputBehaviour2.GetType().Name + " (" + inputBehaviour2.Mode + ") in " + GetType().Name;
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        #region LATER: Timer Behaviour delegation


        protected internal bool IsTimerExpired {
            get {
                return timerBehaviour != null ? timerBehaviour.IsExpired : false;
            }
        }
        protected internal bool IsTimerRunning {
            get {
                return timerBehaviour != null ? timerBehaviour.IsRunning : false;
            }
        }
        protected internal bool IsTimerCountUp {
            get {
                return timerBehaviour != null ? timerBehaviour.IsCountUp : false;
            }
        }
        protected internal bool IsTimerCountDown {
            get {
                return timerBehaviour != null ? timerBehaviour.IsCountDown : false;
            }
        }
        /// <summary>
        /// Re-applies the game's pause state after the restart, so restarting while paused leaves
        /// the timer paused.
        /// </summary>
        protected internal void RestartTimer() {
            if (timerBehaviour != null) {
                timerBehaviour.Restart();
                timerBehaviour.IsPaused = IsPaused; 
            }
        }
        protected internal void StopTimer() {
            if (timerBehaviour != null) {
                timerBehaviour.Stop();
            }
        }

        protected internal int TimerTicks {
            get {
                return timerBehaviour != null ? timerBehaviour.Ticks : 0;
            }
        }

        #endregion
        #region LATER: Duration Timer
        /// <summary>
        /// Static, so DurationOfLastGame reflects the most recent start and stop across all game
        /// instances.
        /// </summary>
        private static long startTicks = 0;
        private static long endTicks = 0;
        /// <summary>
        /// Whole seconds between the last start and stop. A DateTime tick is 100 ns, so 10,000,000
        /// ticks make one second. Example: 905,000,000 ticks apart gives 90, with the fraction
        /// dropped by integer division. The result is 0 until both times have been set.
        /// </summary>
        public static int DurationOfLastGame {
            get {
                if (startTicks == 0 || endTicks == 0) return 0;
                return (int)((endTicks - startTicks) / 10000000);
            }
        }
        private static void StartDurationTimer() {
            startTicks = DateTime.Now.Ticks;
        }
        private static void EndDurationTimer() {
            endTicks = DateTime.Now.Ticks;
        }

        #endregion
        #region LATER: Persistable Properties Delegation
        /// <summary>
        /// These tile queries scan ViewModel.Tiles on every call and stop at the first match; with
        /// no tiles, the "any" checks are false.
        /// </summary>
        protected internal bool IsAnyTileBackShowing {
            get { 
                foreach (var tile in ViewModel.Tiles) {
                    if (tile.FaceShown == FaceEnum.Back) {
                        return true;
                    }
                }
                return false;
            }
        }
        protected internal bool IsAnyTileFrontShowing {
            get { 
                foreach (var tile in ViewModel.Tiles) {
                    if (tile.FaceShown == FaceEnum.Front) {
                        return true;
                    }
                }
                return false;
            }
        }
        protected internal bool IsAnyTileEliminated {
            get { 
                foreach (var tile in ViewModel.Tiles) {
                    if (tile.IsEliminated) {
                        return true;
                    }
                }
                return false;
            }
        }
        protected internal bool IsAnyTileObscured {
            get { 
                foreach (var tile in ViewModel.Tiles) {
                    if (tile.IsObscured) {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// The foreach casts each tile to IMarkableTileData, so a tile that does not implement it
        /// throws InvalidCastException. With no tiles the result is true.
        /// </summary>
        protected internal bool AreAllMarkableTilesCorrect {
            get {
                foreach (IMarkableTileData tile in ViewModel.Tiles) {
                    if (!tile.IsCorrect) return false;
                }
                return true;
            }
        }

        protected internal int UneliminatedTileCount {
			get {
				int uneliminatedCount = 0;
				foreach (var tile in ViewModel.Tiles) {
					if (!tile.IsEliminated) uneliminatedCount++;
				}
				return uneliminatedCount;
			}
		}

        /// <summary>
        /// Sets every tile's face first, then raises a single animated flip for the panel;
        /// ShowTileBacks works the same way.
        /// </summary>
        protected internal void ShowTileFronts(PlaySoundEnum playMode) {
            foreach (var tile in ViewModel.Tiles) {
                tile.FaceShown = FaceEnum.Front;
            }
            InvokePanelEventFlip(AnimationEnum.Animated, playMode);
        }
        protected internal void ShowTileBacks(PlaySoundEnum playMode) {
            foreach (var tile in ViewModel.Tiles) {
                tile.FaceShown = FaceEnum.Back;
            }
            InvokePanelEventFlip(AnimationEnum.Animated, playMode);
        }
        /// <summary>
        /// Covers all objects, not only tiles, and updates the view only for objects whose state
        /// actually changes.
        /// </summary>
        protected internal void UnobscureAll() {
            var allObjects = ViewModel.GetAllObjects();
            foreach (var obj in allObjects) {
                if (obj.IsObscured) {
                    obj.IsObscured = false;
                    InvokeObjectEventUpdate(obj);
                }
            }
        }
        protected internal void ObscureAllTiles() {
            ObscureAllTiles(ViewModel.Tiles);
        }
        protected internal void ObscureAllTiles(IEnumerable<TileData> selectedTiles) {
            foreach (var tile in selectedTiles) {
                if (!tile.IsObscured) {
                    tile.IsObscured = true;
                    InvokeObjectEventUpdate(tile);
                }
            }
        }

        /// <summary>
        /// Leaves only exceptionTile unobscured among selectedTiles and obscures the rest, sending
        /// an update only for tiles whose state flips. A null exceptionTile, or one not in the
        /// list, leaves everything obscured.
        /// </summary>
        protected internal void ObscureAllExcept(IEnumerable<TileData> selectedTiles, TileData exceptionTile) {
            foreach (var tile in selectedTiles) {
                if (tile != exceptionTile) {
                    if (!tile.IsObscured) {
                        tile.IsObscured = true;
                        InvokeObjectEventUpdate(tile);
                    }
                }
                else {
                    if (tile.IsObscured) {
                        tile.IsObscured = false;
                        InvokeObjectEventUpdate(tile);
                    }
                }
            }
        }

		protected internal void ObscureAllExcept(TileData exceptionTile) {
			ObscureAllExcept(ViewModel.Tiles, exceptionTile);
		}

        /// <summary>
        /// Same rule as above, applied to ViewModel.Checks; the LabelData overload applies it to
        /// ViewModel.Labels.
        /// </summary>
        protected internal void ObscureAllExcept(CheckData exceptionTile) {
            foreach (var tile in ViewModel.Checks) {
                if (tile != exceptionTile) {
                    if (!tile.IsObscured) {
                        tile.IsObscured = true;
                        InvokeObjectEventUpdate(tile);
                    }
                }
                else {
                    if (tile.IsObscured) {
                        tile.IsObscured = false;
                        InvokeObjectEventUpdate(tile);
                    }
                }
            }
        }

        protected internal void ObscureAllExcept(LabelData exceptionTile) {
            foreach (var tile in ViewModel.Labels) {
                if (tile != exceptionTile) {
                    if (!tile.IsObscured) {
                        tile.IsObscured = true;
                        InvokeObjectEventUpdate(tile);
                    }
                }
                else {
                    if (tile.IsObscured) {
                        tile.IsObscured = false;
                        InvokeObjectEventUpdate(tile);
                    }
                }
            }
        }

        /// <summary>
        /// Brings back every eliminated tile, one after another, as a tool action: IsToolRunning
        /// blocks re-entry and the guarded input handlers until the reveal ends. All flags are
        /// cleared at once, but the view is updated in turn. The first tile updates immediately,
        /// and the other n-1 follow on a ThreadManager with first argument min(500, 2000/(n-1)) and
        /// n-1 executions, so 3 tiles give 500 and 9 tiles give 250. With 0 or 1 tiles the flag is
        /// released straight away.
        /// </summary>
        protected internal void ShowEliminated(PlaySoundEnum playMode) {
            if (IsToolRunning) return;
            IsToolRunning = true;

			var eliminatedTiles = new List<TileData>();
			foreach (var tile in ViewModel.Tiles) {
				if (tile.IsEliminated) {
					tile.IsEliminated = false;
					eliminatedTiles.Add(tile);
				}
			}
			if (eliminatedTiles.Count == 0) {
                IsToolRunning = false;
                return;
            }
            var firstTile = eliminatedTiles[0];
            if (playMode == PlaySoundEnum.Play) {
                InvokeObjectEventSound(SoundEnum.TileAppear, firstTile);
            }
			InvokeObjectEventUpdate(firstTile);
			if (eliminatedTiles.Count == 1) {
                IsToolRunning = false;
                return;
            }

			var thread = new ThreadManager(Math.Min(500, 2000 / (eliminatedTiles.Count - 1)), eliminatedTiles.Count - 1, ThreadProtectionEnum.Page);
			thread.Execute += delegate(object sender, ThreadEventArgs e) {
				// Index + 1 skips the tile that was already shown before the thread started.
				var tile = eliminatedTiles[e.Index + 1];
                if (playMode == PlaySoundEnum.Play) {
                    InvokeObjectEventSound(SoundEnum.TileAppear, tile);
                }
				InvokeObjectEventUpdate(tile);
			};
            thread.Completed += delegate(object sender, EventArgs e) {
                // this prevented Shuffle firing a whole load of obscure.mp3 earlier
                IsToolRunning = false;
            };
			thread.Start();
        }


        protected internal bool HasMemoryChanged {
            get {
                var allObjects = ViewModel.GetAllObjects();
                foreach (var obj in allObjects) {
                    if ((obj is IMemoryObjectData) && ((IMemoryObjectData)obj).HasMemoryChanged()) {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Saves only the objects whose memory differs, but marks the content as changed even when
        /// none did.
        /// </summary>
        protected internal void ObjectsToMemory() {
            var allObjects = ViewModel.GetAllObjects();
            foreach (var obj in allObjects) {
                if ((obj is IMemoryObjectData) && ((IMemoryObjectData)obj).HasMemoryChanged()) {
                    ((IMemoryObjectData)obj).ToMemory();
                }
            }
            IsContentChanged = true;
        }
        /// <summary>
        /// Starts every engine regardless of its starting condition, as preview start does.
        /// </summary>
        protected internal void RestartEngines() {
            if (engineBehaviours != null) {
                foreach (var engineBehaviour in engineBehaviours) {
                    engineBehaviour.StartEngine();
                }
            }
        }
        protected internal void SetKeyboardFocus(TileData tile) {
            if (keyboardInputBehaviour != null) {
                keyboardInputBehaviour.SetFocus(tile);
            }
        }
        protected internal TileData KeyboardFocusObject {
            get {
                return (keyboardInputBehaviour != null) ? keyboardInputBehaviour.FocusObject : null;
            }
        }
        #endregion
        #region LATER Zoom Behaviour Delegation

        /// <summary>
        /// Zoomed out means no zoom object, no zoom player and no area zoom. Without a zoom
        /// behaviour, both IsZoomedOut and IsZoomedIn are false.
        /// </summary>
        protected internal bool IsZoomedOut {
            get {
                return (zoomBehaviour != null) && (zoomBehaviour.ZoomObject == null) && (zoomBehaviour.ZoomPlayer == null) && (!IsZoomedToArea);
            }
        }
        protected internal bool IsZoomedIn {
            get {
                return (zoomBehaviour != null) && ((zoomBehaviour.ZoomObject != null) || (zoomBehaviour.ZoomPlayer != null) || IsZoomedToArea);
            }
        }
        protected internal ObjectData ZoomObject {
            get {
                return (zoomBehaviour != null) ? zoomBehaviour.ZoomObject : null;
            }
        }
        protected internal Player ZoomPlayer {
            get {
                return (zoomBehaviour != null) ? zoomBehaviour.ZoomPlayer : null;
            }
        }
        protected internal bool IsZoomedToArea {
            get { return (zoomBehaviour != null) ? zoomBehaviour.IsZoomedToArea : false; }
        }
        protected internal void ZoomToPlayer(Player player, ChipZoomEnum followMode) {
            if (zoomBehaviour != null) {
                zoomBehaviour.ZoomToPlayer(player, followMode);
            }
        }
        protected internal void ZoomToObject(ObjectData obj, Action onAnimateFinished = null) {
            if (zoomBehaviour != null) {
                zoomBehaviour.ZoomToObject(obj, onAnimateFinished);
            }
        }
        protected internal void ZoomOut() {
            if (zoomBehaviour != null) {
                zoomBehaviour.ZoomOut();
            }
        }
        protected internal void ZoomToArea(ObjectData obj, double x, double y) {
            if (zoomBehaviour != null) {
                zoomBehaviour.ZoomToArea(obj, x, y);
            }
        }
        #endregion

        #region LATER: Webfeed
        public virtual WebfeedInterface CreateWebfeedInterface() {
            return new WebfeedInterface();
        }

        public IWebfeedInterface WebfeedInterface { get; set; }

        protected internal void InvokeFeedEventRequest(string url, int pollingTime) {
            if (WebfeedInterface != null) {
                WebfeedInterface.OnWebfeedEventRequest(url, pollingTime);
            }
        }

        /// <summary>
        /// The parameterless overload sends a null url and a polling time of 0 to the webfeed
        /// interface.
        /// </summary>
        protected internal void InvokeFeedEventRequest() {
            if (WebfeedInterface != null) {
                WebfeedInterface.OnWebfeedEventRequest(null, 0);
            }
        }

        /// <summary>
        /// Creates a webfeed player in the Register only when the node has none; an existing player
        /// is left unchanged.
        /// </summary>
        public void OnWebfeedCommandJoin(WebfeedDeviceNode deviceNode) {
            var webfeedPlayer = deviceNode.WebfeedPlayer;
            if (webfeedPlayer == null) Register.CreateWebfeedPlayer(deviceNode);
        }

        public void OnWebfeedCommandSubmit(FeedItem item) {
            if (webfeedSubmitBehaviour != null) webfeedSubmitBehaviour.OnWebfeedCommandSubmit(item);
        }
        #endregion
        #region Scoring
        protected internal void IncreaseScore() {
            if (gameProgressBehaviour == null) return;
            gameProgressBehaviour.IncreaseScore();
        }

        protected internal void DecreaseScore() {
            if (gameProgressBehaviour == null) return;
            gameProgressBehaviour.DecreaseScore();
        }

        protected internal void ChangeScore(int delta) {
            if (gameProgressBehaviour == null) return;
            gameProgressBehaviour.ChangeScore(delta);
        }

        protected internal void ResetScore() {
            if (gameProgressBehaviour == null) return;
            gameProgressBehaviour.ResetScore();
        }

        /// <summary>
        /// -1 means no progress behaviour keeps score; in that case the score changers above do
        /// nothing.
        /// </summary>
        protected internal int Score {
            get { return gameProgressBehaviour == null ? -1 : gameProgressBehaviour.Score; }
        }
        #endregion
    }
}
