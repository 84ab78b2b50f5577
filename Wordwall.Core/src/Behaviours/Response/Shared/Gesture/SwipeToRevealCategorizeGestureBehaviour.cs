/*
 * Lets a categorize tile be flicked between its front and its back once poll results exist.
 * Turning a tile over moves it into the container for the category most often chosen for it,
 * turning it back returns it to container 0, and ResponseHelper updates the tile counts. The first
 * reveal while the tracker is in progress stops the poll. Any obscured tiles are uncovered with a
 * sum-results status change before the panel is rearranged with animation.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
    /// <summary>
    /// When using categorize, individual tiles can be flicked to reveal their answer classes and move to the correct area
    /// </summary>
    internal class SwipeToRevealCategorizeGestureBehaviour : SwipeGestureInputBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public SwipeToRevealCategorizeGestureBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.IsGestureFlick() && obj is TileData && !results.IsEmpty)
            {
                // Any TileData that passes the check is cast to CategorizeTileData, so other tile
                // types throw here.
                var tile = (CategorizeTileData)obj;

                // Read before this tile is turned, so only earlier reveals count.
                var isAnyBackShowing = Game.IsAnyTileBackShowing;

                if (!isAnyBackShowing && tracker.IsInProgress)
                {
                    Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                    tracker.IsInProgress = false;
                }

                // The content is cast to TwinData, and the count of its secondary items is passed
                // to the tile count update.
                var totalFrontTiles = ((TwinData)Game.ContentData).SecondaryItems.Count;
                if (tile.FaceShown == FaceEnum.Front)
                {
                    var modeCategory = results.GetModalCategory(tile);
                    if (modeCategory != null)
                    {
                        // Containers are offset by one so that 0 stays the unrevealed area: modal
                        // category 0 goes to container 1, and category 2 goes to container 3. A
                        // tile with no modal category stays in container 0 even though its back
                        // shows.
                        tile.ContainerIndex = modeCategory.Value + 1;
                    }
                    else
                    {
                        tile.ContainerIndex = 0;
                    }

                    tile.FaceShown = FaceEnum.Back;
                }
                else
                {
                    tile.FaceShown = FaceEnum.Front;
                    tile.ContainerIndex = 0;
                }

                tile.IsMoving = true;

                ResponseHelper.UpdateTileCount(results, tile, totalFrontTiles);

                Game.InvokeObjectEventUpdate(tile);

                if (Game.IsAnyTileObscured)
                {
                    Game.InvokeGameEventPollStatusChanged(PollEnum.SumResults);

                    Game.UnobscureAll();
                }

                Game.InvokeObjectEventUpdate(tile);

                Game.InvokePanelEventArrange(AnimationEnum.Animated);
            }
        }

        public override string Instruction
        {
            get { return Resources.ControlSwipeToReveal; }
        }
    }
}
