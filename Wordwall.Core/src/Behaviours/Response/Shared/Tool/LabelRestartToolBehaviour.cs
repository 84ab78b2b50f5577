/*
 * Restarts a label game. It reopens the round on the shared InProgressTracker, clears the results,
 * logs the restart and returns started webgame players' chips to the left. It then puts every tile
 * back to its starting look before one animated arrange. Label tiles lose their submitted count
 * and glyph, and pins go back to their partner's location.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    class LabelRestartToolBehaviour : RestartToolBehaviour
    {
        private readonly IResetableResults results;
        private readonly InProgressTracker tracker;

        public LabelRestartToolBehaviour(IResetableResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameRestart);

            // The tracker is reopened and the results reset before any display or log call, so the
            // round is open and empty before anything is shown.
            tracker.IsInProgress = true;
            results.Reset();

            Game.InvokeGameEventDisplayProgress(Resources.GamePollRestarted, DisplayProgressEnum.HighPriorityTemporary);
            Game.LogRestart();
            Game.LogSupercede();

            RestartWordpads();
            RestartWebgames();
            Game.UnobscureAll();
            Game.ShowTileFronts(PlaySoundEnum.Silent);
            // Every tile must be a LabelTileData or the cast throws.
            foreach (LabelTileData tile in Game.ViewModel.Tiles)
            {
                // Hide the player submit text
                if (tile.Type == LabelTileEnum.Label)
                {
                    tile.PrimaryBottomText = "0";
                    tile.PrimaryGlyph = GlyphEnum.Collapsed;
                    Game.InvokeObjectEventUpdate(tile);
                }
                else
                {
                    // Collapse the pin into its parent submission area.
                    tile.Location = tile.Partner.Location;
                }
            }

            
            // Arranging after the loop lets it work from every location the loop set.
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        public override bool IsRestartAllowed()
        {
            return true;
        }

        /// <summary>
        /// Broadcasts RestartAll to all webgames, then moves back to the left only the chips of
        /// players who had started.
        /// </summary>
        private void RestartWebgames()
        {
            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.RestartAll, null);
            foreach (WebgamePlayer player in Game.Register.WebgamePlayers)
            {
                if (!player.IsStarted)
                {
                    continue;
                }
                Game.InvokeChipEventMoveLeft(player);
            }
        }

        private void RestartWordpads()
        {
        }
    }
}
