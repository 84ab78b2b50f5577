/*
 * Run undoes what the show-results tool does with the same MatchedResults and InProgressTracker:
 * that tool turns tiles over, moves them into their modal categories and marks the poll stopped,
 * and this one clears the answers and turns everything back. The steps run in order: reset state,
 * tell web pupils, move chips, then rebuild each categorize tile and rearrange the panel.
 */
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    /// <summary>
    /// Restarts a categorize poll: the answers are cleared, every item goes back face up to the
    /// uncategorised area, the pupils' chips go back beside the board and the poll reopens.
    /// </summary>
    internal class RestartCategorizeToolBehaviour : RestartToolBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public RestartCategorizeToolBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart);
            // Setting this back to true makes the show-results tool announce the poll stopping
            // again the next time it runs.
            tracker.IsInProgress = true;
            // The results are cleared before the tile loop, so each tile's count below is rebuilt
            // from empty results.
            results.Reset();
            Game.InvokeGameEventDisplayProgress(Resources.GamePollRestarted, DisplayProgressEnum.HighPriorityTemporary);
            Game.LogRestart();
            Game.LogSupercede();
            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.RestartAll, null);
            foreach (var webgamePlayer in Game.Register.WebgamePlayers)
            {
                // Players who have not started are skipped and their chips are left where they
                // are.
                if (webgamePlayer.IsStarted)
                {
                    Game.InvokeChipEventMoveLeft(webgamePlayer);
                }
            }
            Game.UnobscureAll();
            // The content is read as TwinData, and its secondary items give the number of
            // categories passed to each tile's count update.
            var categoryCount = ((TwinData)Game.ContentData).SecondaryItems.Count;
            foreach (var tileData in Game.ViewModel.Tiles)
            {
                var tile = tileData as CategorizeTileData;
                if (tile == null)
                {
                    continue;
                }
                tile.Restart();
                tile.FaceShown = FaceEnum.Front;
                ResponseHelper.UpdateTileCount(results, tile, categoryCount);
                Game.InvokeObjectEventUpdate(tile);
            }
            // The panel is arranged once, after every tile has been updated.
            Game.InvokePanelEventArrange();
            Game.InvokeGameEventPollStatusChanged(PollEnum.PollingInProgress);
        }

        public override bool IsRestartAllowed()
        {
            // Restart is allowed at any point in the game.
            return true;
        }
    }
}
