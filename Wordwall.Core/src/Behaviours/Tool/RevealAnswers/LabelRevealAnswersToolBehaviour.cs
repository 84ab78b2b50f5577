/*
 * Stops a label game and shows its answers. It closes the round on the shared InProgressTracker,
 * posts a permanent stopped message, tells webgames to stop, zooms out, then unobscures every tile
 * and spoke. Pins are placed at their correct answer's coordinates inside the main area, and label
 * tiles get their result counts from MatchedResults. One animated arrange then lays out the
 * changes.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers
{
    class LabelRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        private readonly MatchedResults matchedResults;
        private readonly ObjectTracker selectedObject;
        private readonly InProgressTracker inProgress;

        public LabelRevealAnswersToolBehaviour(MatchedResults results, ObjectTracker selectedObject, InProgressTracker inProgress)
        {
            matchedResults = results;
            this.selectedObject = selectedObject;
            this.inProgress = inProgress;
        }

        public override void Run()
        {
            // Closing the tracker first makes submit handlers that check it ignore answers from
            // here on.
            inProgress.IsInProgress = false;

            Game.InvokeGameEventDisplayProgress(
                Resources.GamePollStopped, 
                DisplayProgressEnum.HighPriorityPermanent);

            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped);

            // Update tile properties
            LabelPlaceData area = (LabelPlaceData) Game.ViewModel.Places.Find(p => ((LabelPlaceData) p).Type == LabelPlaceEnum.MainArea);
            Game.ZoomOut();
            // Every tile must be a LabelTileData. Each gets an update right after unobscuring, and
            // label tiles get a second one after their results change.
            foreach (LabelTileData tile in Game.ViewModel.Tiles)
            {
                tile.IsObscured = false;
#pragma warning disable 618
                Game.InvokeObjectEventUpdate(tile);
#pragma warning restore 618

                if (tile.Type == LabelTileEnum.Pin)
                {
                    // Copying X and Y from CorrectAnswer puts the pin where the correct answer is.
                    tile.X = tile.CorrectAnswer.X;
                    tile.Y = tile.CorrectAnswer.Y;
                    tile.Location = area;
                }

                if (tile.Type == LabelTileEnum.Label)
                {
                    ResponseHelper.UpdateTileResults(matchedResults, tile);
                    Game.InvokeObjectEventUpdate(tile);
                }
            }
            foreach (ObjectDatas.Spoke.SpokeData spoke in Game.ViewModel.Spokes)
            {
                spoke.IsObscured = false;
                Game.InvokeObjectEventUpdate(spoke);
            }

            Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        protected override bool IsRevealAnswersAllowed()
        {
            return true;
        }
    }
}
