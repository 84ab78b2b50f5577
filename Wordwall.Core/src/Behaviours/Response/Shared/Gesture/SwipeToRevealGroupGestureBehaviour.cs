/*
 * Once results exist, a flick toggles a tile between hidden and revealed. Revealing shows the back
 * face and places the tile in its correct group and position; hiding shows the front face and
 * returns the tile to its initial unsorted slot. The first reveal while a poll runs stops the
 * poll. If any tiles are obscured, the poll switches to summed results and they are unobscured,
 * before the tile is updated and the panel rearranged with animation.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    class SwipeToRevealGroupGestureBehaviour : SwipeGestureInputBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public SwipeToRevealGroupGestureBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData && !results.IsEmpty)
            {
                // The cast assumes every flicked tile here is a GroupListSortTileData; any other
                // tile type throws.
                GroupListSortTileData t = (GroupListSortTileData)obj;
                // This is read before the face changes, so only a reveal made while no back is
                // showing can stop the running poll.
                bool wasAnyTileBackShowing = Game.IsAnyTileBackShowing;

                if (!wasAnyTileBackShowing && tracker.IsInProgress)
                {
                    Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                    tracker.IsInProgress = false;
                }

                if (t.FaceShown == FaceEnum.Front)
                {
                    // The tile's update is raised once before its state changes and again at the
                    // end, after it.
                    Game.InvokeObjectEventUpdate(obj);
                    t.FaceShown = FaceEnum.Back;
                    t.IsUnsorted = false;
                    t.Group = t.CorrectGroup;
                    t.PositionWithinGroup = t.CorrectPositionWithinGroup;
                }
                else
                {
                    t.FaceShown = FaceEnum.Front;
                    t.IsUnsorted = true;
                    t.UnsortedPosition = t.InitialUnsortedPosition;
                }

                if (Game.IsAnyTileObscured)
                {
                    Game.InvokeGameEventPollStatusChanged(PollEnum.SumResults, null);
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
