/*
 * Builds the behaviour sets for the simple tile games in layers. SimpleGame registers a base set
 * of panel, zoom, tool and gesture behaviours. Each subclass calls its parent's
 * InitializeBehaviours first and then removes, replaces or adds behaviours to reshape that set.
 * The joypad branch swaps in no-bonding grid panels for each build context, webgame front and back
 * tools, chip following and a flip gesture built with true. The poll branch adds host build steps,
 * poll gestures, poll tools and poll submit handling, all wired to one PollResults and one
 * PollStatusTracker owned by the game.
 */
namespace MILATOR.Wordwall.Core.Games.Simple
{
    using Behaviours;
    using Behaviours.Build;
    using Behaviours.Input;
    using Behaviours.Input.Chip;
    using Behaviours.Input.Gesture;
    using Behaviours.Log;
    using Behaviours.ObjectPanel;
    using Behaviours.Response.Shared.Gesture;
    using Behaviours.Response.Shared.PlayerStart;
    using Behaviours.Response.Shared.PlayerSubmit;
    using Behaviours.Response.Shared.Tool;
    using Behaviours.Response.Webgame.Tool;
    using Behaviours.Response.Wordpad.Interface;
    using Behaviours.Response.Wordpad.ZoneMap;
    using Behaviours.SharedObjects.Response.Poll;
    using Behaviours.Tool;
    using Behaviours.Tool.Restart;
    using Behaviours.Zoom;
    using Interface.Wordpad2.Pages.Joypad;
    using ObjectDatas.Tile.Enumerations;

    /// <summary>
    /// The joypad and poll variants both build on this base set and depend on these registrations
    /// existing, because they remove several of them by type after calling this method.
    /// </summary>
    internal abstract class SimpleGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed
                                                      , SidedEnum.Single
                                                      , FaceEnum.Front, true, true));
            AddBehaviour(new SingleObjectZoomBehaviour());
            AddBehaviour(new ShowFrontsToolBehaviour());
            AddBehaviour(new ShowBacksToolBehaviour());
            AddBehaviour(new StupidShuffleToolBehaviour());
            AddBehaviour(new SpinnerPickerToolBehaviour());
            AddBehaviour(new RoamingPickerToolBehaviour());
            AddBehaviour(new TimerRestartToolBehaviour());
            AddBehaviour(new TapToZoomGestureInputBehaviour());
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new HoverToAdornGestureInputBehaviour());
            // Added with false; JoypadSimpleGame replaces it with an instance built with true, and
            // PollSimpleGame removes it by type.
            AddBehaviour(new SwipeToFlipGestureInputBehaviour(false));
        }
    }

    internal abstract class JoypadSimpleGame : SimpleGame
    {
        protected override void InitializeBehaviours()
        {
            // Must run first, because the removals and the replacement below only have something
            // to act on once the base set is registered.
            base.InitializeBehaviours();

            // Removing by the panel interface clears the base grid panel, so the two no-bonding
            // panels below take its place instead of sitting alongside it.
            RemoveBehaviour(typeof (IObjectPanelBehaviour));
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.NoBonding
                                                      , SidedEnum.Single
                                                      , FaceEnum.Front
                                                      , true
                                                      , true)
                         , BuildContextEnum.Host);
            // Uses the same panel settings as the host panel above, registered separately for the
            // Webgame build context.
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.NoBonding
                                                      , SidedEnum.Single
                         ,FaceEnum.Front, true, true), BuildContextEnum.Webgame);


            RemoveBehaviour(typeof (ShuffleToolBehaviour));
            RemoveBehaviour(typeof (RoamingPickerToolBehaviour));
            // The front tool and the back tool are each removed and then replaced with their
            // webgame counterparts.
            RemoveBehaviour(typeof (ShowFrontsToolBehaviour));
            AddBehaviour(new ShowFrontsToolForWebgameBehaviour());
            RemoveBehaviour(typeof (ShowBacksToolBehaviour));
            AddBehaviour(new ShowBacksToolForWebgameBehaviour());

            AddBehaviour(new TapChipToFollowChipInputBehaviour());

            // Swaps the base flip gesture, which was added with false, for one built with true.
            ReplaceBehaviour(new SwipeToFlipGestureInputBehaviour(true));

            AddBehaviour(new JoypadPlayerSubmitBehaviour());
        }
    }

    internal abstract class PollSimpleGame : SimpleGame
    {
        #region Constructor and Initializer

        /// <summary>
        /// Both shared objects are created here and are readonly, so every poll behaviour
        /// registered in InitializeBehaviours receives the same two instances for the life of the
        /// game.
        /// </summary>
        protected PollSimpleGame()
        {
            results = new PollResults();
            status = new PollStatusTracker();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // These build steps are registered only for the Host context; the Webgame context gets
            // its own panel and top-letter build further down.
            AddBehaviour(new TopLetterBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new ZeroOnBackBottomBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

            // Clears the base panel before the poll panels are added; they differ from it only in
            // the fourth argument, false instead of true.
            RemoveBehaviour(typeof (IObjectPanelBehaviour));
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed
                                                      , SidedEnum.Single
                                                      , FaceEnum.Front
                                                      , false, true));
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed
                                                      , SidedEnum.Single
                                                      , FaceEnum.Front
                                                      , false, true), BuildContextEnum.Webgame);
            AddBehaviour(new TopLetterBuildBehaviour(), BuildContextEnum.Webgame);

            // The base flip gesture is removed, and the poll hold and swipe-to-reveal gestures are
            // added in its place.
            RemoveBehaviour(typeof (SwipeToFlipGestureInputBehaviour));
            AddBehaviour(new HoldToShowPollChipsGestureBehaviour(results));
            AddBehaviour(new SwipeToRevealPollGestureBehaviour(results, status));

            // Kept in a local so that the same log instance is both registered and passed to
            // PollPlayerSubmitBehaviour.
            var logBehaviour = new PollLogBehaviour(results);

            AddBehaviour(logBehaviour);

            RemoveBehaviour(typeof (ShuffleToolBehaviour));
            RemoveBehaviour(typeof (RoamingPickerToolBehaviour));
            RemoveBehaviour(typeof (ShowFrontsToolBehaviour));
            RemoveBehaviour(typeof (ShowBacksToolBehaviour));

            AddBehaviour(new RestartPollToolBehaviour(results, status));
            AddBehaviour(new ShowPollChipsToolBehaviour(results, status));
            AddBehaviour(new ShowPollResultsToolBehaviour(results, status));

            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new PollPlayerSubmitBehaviour(results, status, logBehaviour));
        }

        #endregion

        private readonly PollResults results;
        private readonly PollStatusTracker status;
    }

    internal class WordpadJoypadSimpleGame : JoypadSimpleGame
    {
        #region Properties

        public override int InternalGameId
        {
            // Returns a fixed id; the five concrete games in these files each return a different
            // value, from 1 to 5.
            get { return 4; }
        }

        #endregion

        #region Initializer

        protected override void InitializeBehaviours()
        {
            // Runs the whole joypad chain, SimpleGame and then JoypadSimpleGame, before the
            // Wordpad start, registration and interface behaviours are added.
            base.InitializeBehaviours();

            AddBehaviour(new OnTilePlayerStartBehaviour());
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());

            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new JoypadWordpadInterfaceBehaviour());
            AddBehaviour(new TileGridZoneMapBehaviour(typeof (JoypadWordpadInterfacePage)));
        }

        #endregion

        #region Overrides of HostGames

        public override int ListRanking
        {
            get { return 7; }
        }

        #endregion
    }

    internal class WordpadPollSimpleGame : PollSimpleGame
    {
        #region Overrides of HostGames

        public override int ListRanking
        {
            get { return 8; }
        }

        #endregion

        #region Properties

        public override int InternalGameId
        {
            get { return 5; }
        }

        #endregion

        #region Initializer

        protected override void InitializeBehaviours()
        {
            // Runs the poll chain first, so these registration and interface behaviours are added
            // on top of the shared poll results and status wiring.
            base.InitializeBehaviours();

            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new PollWordpadInterfaceBehaviour());
            AddBehaviour(new PollZoneMapBehaviour());
        }

        #endregion
    }
}
