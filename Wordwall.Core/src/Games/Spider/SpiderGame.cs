/*
 * Assembles the behaviour set for the spider games in three layers. SpiderGame registers the
 * spider panel, zoom, keyboard tile editing, drag, tap, hold-to-destroy, hover, exit, hard restart
 * and screenshot behaviours. TextSpiderGame adds chip bays, logging and toolbar submission, and
 * WordpadTextSpiderGame adds registration and Wordpad interface behaviours. Each layer calls its
 * parent's InitializeBehaviours first and only adds behaviours, so the final set is the union of
 * all three.
 */
namespace MILATOR.Wordwall.Core.Games.Spider
{
    using Behaviours;
    using Behaviours.Build;
    using Behaviours.Exit;
    using Behaviours.Input;
    using Behaviours.Input.Drag;
    using Behaviours.Input.Gesture;
    using Behaviours.Input.Keyboard;
    using Behaviours.Log;
    using Behaviours.ObjectPanel;
    using Behaviours.Response.Shared.PlayerStart;
    using Behaviours.Response.Shared.PlayerSubmit;
    using Behaviours.Response.Wordpad.Interface;
    using Behaviours.Response.Wordpad.ZoneMap;
    using Behaviours.Screenshot;
    using Behaviours.Tool.Restart;
    using Behaviours.TileToolbar;
    using Behaviours.Zoom;

    internal abstract class SpiderGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new SpiderObjectPanelBehaviour());
            AddBehaviour(new SpiderZoomBehaviour());
            // Per the enum values passed, Enter ends focus and zooms out, empty input is ignored
            // and caps lock is left unchanged.
            AddBehaviour(new TileEditKeyboardInputBehaviour(ActionOnEnterEnum.EndFocusAndZoomOut, ActionOnEmptyEnum.Ignore, CapsLockEnum.DontChange));
            AddBehaviour(new SpiderDragInputBehaviour());
            AddBehaviour(new TapSpiderGestureInputBehaviour());
            AddBehaviour(new HoldToDestroySpiderGestureInputBehaviour());
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new SpiderExitBehaviour());
            AddBehaviour(new HardRestartToolBehaviour());
            AddBehaviour(new SpiderDiagramScreenshotBehaviour());
        }
    }

    internal abstract class TextSpiderGame : SpiderGame
    {
        #region Initializer

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            // Held in a local so the toolbar submit behaviour receives the same log instance that
            // is registered.
            var logBehaviour = new TextObjectLogBehaviour();
            AddBehaviour(logBehaviour);
            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new SpiderTextToolbarPlayerSubmitBehaviour(logBehaviour));
            AddBehaviour(new SpiderDropToolbarBehaviour());
        }

        #endregion
    }

    internal class WordpadTextSpiderGame : TextSpiderGame
    {
        #region Initializer

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // Adds two more player-submit behaviours on top of the toolbar submit behaviour from
            // TextSpiderGame.
            AddBehaviour(new TextSpecialPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new TextWordpadInterfaceBehaviour());
            AddBehaviour(new DefaultTextZoneMapBehaviour());
        }

        #endregion

        #region Properties

        public override int InternalGameId
        {
            get { return 3; }
        }

        #endregion

        public override int ListRanking
        {
            get { return 3; }
        }
    }
}
