/*
 * A flick toggles list tiles, with reveal and hide handed to the tile itself: a front-facing tile
 * is revealed and turned to its back face, and any other tile is restarted. The first reveal
 * during a running poll stops it, but unobscuring here leaves the poll status unchanged. Every
 * handled flick ends with a tile update and an animated rearrange.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    class SwipeToRevealListGestureBehaviour : SwipeGestureInputBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public SwipeToRevealListGestureBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData && !results.IsEmpty)
            {
                TileData t = (TileData)obj;
                // This is captured before the flip, so hiding a tile, or revealing one while
                // another back is showing, never stops the poll.
                bool wasAnyTileBackShowing = Game.IsAnyTileBackShowing;

                if (!wasAnyTileBackShowing && tracker.IsInProgress)
                {
                    Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                    tracker.IsInProgress = false;
                }

                if (t.FaceShown == FaceEnum.Front)
                {
                    // The tile must implement IRevealableTileData for the reveal and
                    // IRestartableObjectData for the restart; the casts throw otherwise.
                    Game.InvokeObjectEventUpdate(obj);
                    ((IRevealableTileData)t).Reveal();
                    t.FaceShown = FaceEnum.Back;
                }
                else
                {
                    ((IRestartableObjectData)t).Restart();
                }

                if (Game.IsAnyTileObscured)
                {
                    Game.UnobscureAll();
                }

                Game.InvokeObjectEventUpdate(t);
                Game.InvokePanelEventArrange(AnimationEnum.Animated);
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToReveal; }
        }
    }
}
