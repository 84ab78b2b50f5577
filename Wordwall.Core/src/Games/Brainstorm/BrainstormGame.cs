/*
 * Shared setup for every brainstorm variant: it owns one feed item collection and a tile destroyer
 * built on it, and registers the feed panel, zoom, paging, exit, pickers, restart, timer and theme
 * around that collection. The log behaviour is left to subclasses, which assign it in their
 * constructors. InitializeBehaviours then adds it and hands it, cast to IFeedItemSubmitInterface,
 * to the hold-to-destroy input.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Exit;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.Behaviours.Theme;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Brainstorm
{
    internal abstract class BrainstormGame : WordwallGame
    {
        protected FeedItemCollection feedCollection;
        protected FeedTileDestroyer tileDestroyer;
        /// <summary>
        /// Null once this constructor finishes; each shown subclass constructor assigns it, and
        /// that body runs after this one. InitializeBehaviours reads it, so it must only be called
        /// after a subclass has assigned it.
        /// </summary>
        protected ILogBehaviour log;

        protected BrainstormGame()
        {
            feedCollection = new FeedItemCollection();
            // Gets this game and the same collection that the panel, zoom and page behaviours
            // receive, so the destroyer and the panels work on one collection.
            tileDestroyer = new FeedTileDestroyer(this, feedCollection);
        }

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new FeedObjectPanelBehaviour(feedCollection, FeedBuildEnum.Continuous));
            AddBehaviour(log);
            AddBehaviour(new FeedZoomBehaviour(feedCollection));
            // Tap-to-edit and hold-to-destroy are registered with ActivateOnPlayProgress, while
            // cherry-picking uses ActivateOnExitingProgress, so editing and picking are tied to
            // different progress stages.
            AddBehaviour(new TapToEditGestureInputBehaviour(true), ActivateOnPlayProgress);
            // The explicit cast throws InvalidCastException if the assigned log does not implement
            // IFeedItemSubmitInterface.
            AddBehaviour(new HoldToDestroyFeedTileGestureInputBehaviour(tileDestroyer, (IFeedItemSubmitInterface)log), ActivateOnPlayProgress);
            AddBehaviour(new TapToCherryPickTileGestureInputBehaviour(), ActivateOnExitingProgress);
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            AddBehaviour(new FeedPageBehaviour(feedCollection));
            AddBehaviour(new FeedExitBehaviour());
            AddBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal, true, SpinnerZoomEnum.ZoomToObjects, SpinnerZoomEnum.ZoomToObjects));
            AddBehaviour(new RoamingPickerToolBehaviour(PickerTileModeEnum.Normal, PickerNearestMethodEnum.Adjacent, true));
            AddBehaviour(new HardRestartToolBehaviour());
            AddBehaviour(new OptionalTimerBehaviour(TimerOnPageChangeEnum.Continue));
            AddBehaviour(new CorkThemeBehaviour());
        }
    }
}
