/*
 * Restarts a poll in place. It plays the restart sound, sets the shared status tracker to polling,
 * and announces and logs the restart. It then resets every started wordpad and webgame player,
 * reveals all tiles and refreshes their vote text. The PollResults and IPollStatusTracker passed
 * in are shared with the rest of the poll, so the reset is seen through them.
 */
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Localization;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    class RestartPollToolBehaviour : RestartToolBehaviour
    {
        private readonly PollResults results;
        private readonly IPollStatusTracker status;

        public RestartPollToolBehaviour(PollResults results, IPollStatusTracker status)
        {
            this.results = results;
            this.status = status;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart, null);

            // The tracker is set before any view reset, so anything that reads it during the later
            // steps already sees PollingInProgress.
            status.PollStatus = PollEnum.PollingInProgress;
            Game.InvokeGameEventDisplayProgress(Resources.GamePollRestarted, DisplayProgressEnum.HighPriorityTemporary);
            Game.LogRestart();

            RestartWordpads();
            RestartWebgames();
            Game.UnobscureAll();
            Game.ShowTileFronts(PlaySoundEnum.Silent);
            InitializeVoteText();
            // Raised last, so listeners see tiles and players already reset.
            Game.InvokeGameEventPollStatusChanged(PollEnum.PollingInProgress, null);
        }

        public override bool IsRestartAllowed()
        {
            // A poll restart is always permitted, so inside a MultiRestartToolBehaviour it alone
            // satisfies that tool's Any check.
            return true;
        }

        private void RestartWebgames()
        {
            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.RestartAll, null);
            foreach (WebgamePlayer webgamePlayer in Game.Register.WebgamePlayers)
            {
                if (webgamePlayer.IsStarted)
                {
                    Game.InvokeChipEventMoveLeft(webgamePlayer);
                }
            }
        }

        private void RestartWordpads()
        {
            // The lock on the Players collection is held for the whole loop. Each started player
            // loses its game data, moves its chip left and is sent back to the start zone. A
            // player update is raised only when the zone actually changes.
            lock (Game.Register.Players)
            {
                foreach (var wordpadPlayer in Game.Register.WordpadPlayers)
                {
                    if (wordpadPlayer.IsStarted)
                    {
                        wordpadPlayer.ClearGameData();
                        Game.InvokeChipEventMoveLeft(wordpadPlayer);
                        var zone = Game.ZoneMap.Start;
                        if (wordpadPlayer.CurrentZone != zone)
                        {
                            wordpadPlayer.CurrentZone = zone;
                            Game.InvokePlayerEventUpdate(wordpadPlayer, null);
                        }
                    }
                }
            }
        }

        private void InitializeVoteText()
        {
            foreach (var tileData in Game.ViewModel.Tiles)
            {
                // Vote text comes from the sum that results currently holds for each tile.
                ResponseHelper.SetVoteText(tileData, results.GetSum(tileData));
                Game.InvokeObjectEventUpdate(tileData);
            }
        }
    }
}
