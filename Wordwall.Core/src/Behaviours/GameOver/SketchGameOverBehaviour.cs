using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    /// <summary>
    /// Reveals all hidden tile faces when the game is over (both succes and fail), but does not show
    /// the exit menu.
    /// </summary> 
    internal class SketchGameOverBehaviour : SilentBehaviour, IGameOverBehaviour
    {
        /// <summary>
        /// Unlike the menu behaviours, no timer stop, success sound or exit menu.
        /// </summary>
        public void OnGameSuccess()
        {
            OnGameOver(GameStatusEnum.Success);
        }

        public void OnGameFail()
        {
            OnGameOver(GameStatusEnum.Failure);
        }

        public void OnGameTimeout()
        {
            OnGameOver(GameStatusEnum.TimeOut);
        }

        public virtual void OnThemeEventGameOverComplete()
        {
            Game.IsToolRunning = false;
        }

        private void OnGameOver(GameStatusEnum gameStatus)
        {
            // Guards against running the reveal twice, for example success after a timeout. A
            // repeat call leaves IsToolRunning as the first call left it.
            if (Game.Progress == ProgressEnum.PostGameOver)
                return;

            Game.IsToolRunning = true;
            Game.Progress = ProgressEnum.PostGameOver;

            // Positions are renumbered before the fronts are shown, so tiles show in list order.
            ReorderTiles();

            Game.InvokeObjectEventSound(SoundEnum.GameReveal, null);
            Game.ShowTileFronts(PlaySoundEnum.Silent);

            // -1 is passed as the timer value on game over.
            Game.InvokeGameEventTimerChanged(-1);

            // Show the keyboard (text panel)
            Game.InvokePanelEventSwitch(1);

            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            Game.IsToolRunning = false;

        }

        /// <summary>
        /// Gives each tile its list index, 0, 1, 2... Every tile must implement IPositionTileData
        /// or the cast throws.
        /// </summary>
        private void ReorderTiles()
        {
            int position = 0;
            foreach (TileData t in Game.ViewModel.Tiles)
            {
                IPositionTileData tile = (IPositionTileData) t; // This behaviour does not apply to all tiles
                tile.Position = position++;
            }
        }
    }
}
