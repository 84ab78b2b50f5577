/*
 * Restarts a group-sorting poll. It marks the poll in progress again, clears the shared matched
 * results, logs the restart and sends the chip of every started webgame player back left. Each
 * tile then returns to the unsorted area at its initial position with its front shown and its
 * count rebuilt from the cleared results. Finally the panel is rearranged.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    /// <summary>
    /// Restarts game.
    /// </summary>
    internal class GroupRestartToolBehaviour : RestartToolBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public GroupRestartToolBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart);

            // The group reveal tool announces a stop only while this flag is set, so setting it
            // here lets that step run again.
            tracker.IsInProgress = true;
            results.Reset();

            Game.InvokeGameEventDisplayProgress(Resources.GamePollRestarted, DisplayProgressEnum.HighPriorityTemporary);
            Game.LogRestart();
            Game.LogSupercede();

            RestartWordpads();
            RestartWebgames();

            Game.UnobscureAll();
            Game.ShowTileFronts(PlaySoundEnum.Silent);
            // Every tile must be a GroupListSortTileData; otherwise the cast in the foreach throws
            // InvalidCastException.
            foreach (GroupListSortTileData tile in Game.ViewModel.Tiles)
            {
                tile.IsUnsorted = true;
                tile.UnsortedPosition = tile.InitialUnsortedPosition;
                tile.FaceShown = MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations.FaceEnum.Front;
                // Runs after results.Reset, so the shown count reflects the cleared results.
                ResponseHelper.UpdateTileCount(results, (IAnswerableTileData)tile);
                Game.InvokeObjectEventUpdate(tile);
            }

            Game.InvokePanelEventArrange();
            Game.InvokeGameEventPollStatusChanged(PollEnum.PollingInProgress);
        }

        public override bool IsRestartAllowed()
        {
            return true;
        }

        private void RestartWebgames()
        {
            // The restart status goes to all webgames, but only players who have started get their
            // chip moved.
            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.RestartAll, null);

            foreach (var webgamePlayer in Game.Register.WebgamePlayers)
            {
                if (webgamePlayer.IsStarted)
                {
                    Game.InvokeChipEventMoveLeft(webgamePlayer);
                }
            }
        }

        private void RestartWordpads()
        {
        }
    }
}
