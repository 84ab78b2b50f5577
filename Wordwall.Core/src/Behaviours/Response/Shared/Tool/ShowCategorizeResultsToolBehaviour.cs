using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    /// <summary>
    /// Menu tool that stops the categorize poll and reveals every item at once: each turns over
    /// and moves into the category most pupils chose for it (items nobody sorted stay
    /// uncategorised), showing its counts.
    /// </summary>
    class ShowCategorizeResultsToolBehaviour : ToolBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public ShowCategorizeResultsToolBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void Run()
        {
            if (tracker.IsInProgress)
            {
                Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                Game.InvokeObjectEventSound(SoundEnum.GameReveal, null);
                tracker.IsInProgress = false;
            }
            var categoryCount = ((TwinData)Game.ContentData).SecondaryItems.Count;
            foreach (var tileData in Game.ViewModel.Tiles)
            {
                var tile = tileData as CategorizeTileData;
                if (tile == null)
                {
                    continue;
                }
                // Container 0 is the uncategorised area, so category k is container k + 1.
                var modeCategory = results.GetModalCategory(tile);
                tile.ContainerIndex = modeCategory != null ? modeCategory.Value + 1 : 0;
                tile.FaceShown = FaceEnum.Back;
                tile.IsMoving = true;
                ResponseHelper.UpdateTileCount(results, tile, categoryCount);
                Game.InvokeObjectEventUpdate(tile);
            }
            Game.InvokeGameEventPollStatusChanged(PollEnum.SumResults);
            Game.UnobscureAll();
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        public override MenuCommand MenuCommand
        {
            get { return new MenuCommand(this, Resources.MenuShowResults, AlwaysVisible, IsToolEnabled, 10); }
        }

        /// <summary>
        /// There is nothing to show until a pupil has answered.
        /// </summary>
        private bool IsToolEnabled()
        {
            return !Game.IsToolRunning && !results.IsEmpty;
        }
    }
}
