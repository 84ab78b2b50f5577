/*
 * Restarts a matched-response game. It clears the shared results, logs the restart and sends the
 * chips of started webgame players back left. It then restarts each tile, clears its correct and
 * incorrect marks and rebuilds its count in the way the reveal mode asks. Unlike the group
 * restart, it does not touch any in-progress flag or poll status.
 */
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.View;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    /// <summary>
    /// Restarts game.
    /// </summary>
    internal class MatchedRestartableRestartToolBehaviour : RestartToolBehaviour
    {
        /// <summary>
        /// Selects how each tile's count is rebuilt during a restart.
        /// </summary>
        private readonly MatchedRevealEnum mode;
        private readonly MatchedResults results;

        public MatchedRestartableRestartToolBehaviour(MatchedResults results, MatchedRevealEnum mode)
        {
            this.results = results;
            this.mode = mode;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(Sound.SoundEnum.GameRestart);

            results.Reset();
            Game.LogRestart();
            Game.LogSupercede();

            RestartWordpads();
            RestartWebgames();

            Game.UnobscureAll();
            Game.ShowTileFronts(PlaySoundEnum.Silent);
            // The same value goes to every tile: with five tiles, RankingScore passes 4 to each
            // one.
            var index = Game.ViewModel.Tiles.Count - 1;
            // Every tile must implement IRestartableObjectData, or the cast inside the loop throws
            // InvalidCastException.
            foreach (var tile in Game.ViewModel.Tiles)
            {
                ((IRestartableObjectData)tile).Restart();
                ResponseHelper.ResetCorrectAndIncorrect(tile);
                // Markable tiles must also implement IAnswerableTileData, and a mode not listed
                // here gets no count update.
                switch (mode)
                {
                    case MatchedRevealEnum.RankingScore:
                        ResponseHelper.UpdateTileCount(results, tile, index);
                        break;
                    case MatchedRevealEnum.Markable:
                        ResponseHelper.UpdateTileCount(results, (IAnswerableTileData)tile);
                        break;
                    case MatchedRevealEnum.VoteCount:
                        ResponseHelper.UpdateTileCount(results, tile, 0);
                        break;
                }
                Game.InvokeObjectEventUpdate(tile);
            }
            Game.InvokePanelEventArrange();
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
