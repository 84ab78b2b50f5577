/*
 * Decides which feed tiles are kept for conversion when the player exits. The first exit request
 * shows a menu with three entries: cherry-pick, keep all, or exit. Cherry-picking sets progress to
 * Exiting and obscures every tile. A later exit request then includes only the tiles that are
 * neither obscured nor eliminated. Games with fewer than three tiles skip the menu and keep every
 * tile that is not eliminated.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using System.Collections.Generic;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
    /// <summary>
    /// Only used when all feed activities allow selection on exit.  Use default "keep all tiles"
    /// where this not supported or sensible.
    /// </summary>
    internal class FeedExitBehaviour : SilentBehaviour, IExitBehaviour
    {
        /// <summary>
        /// During a cherry-pick this runs twice: first to open the menu, then, with progress
        /// already Exiting, to finish the selection. The plain exit entry has no handler attached.
        /// </summary>
        public void OnGameCommandRequestExit()
        {
            if (Game.Progress == ProgressEnum.Exiting)
            {
                // already cherry-picking; keep what's currently visible chosen
                OnExitCherryPick();
                return;
            }
            if (Game.ViewModel.Tiles.Count < 3)
            {
                // ignore small games
                OnKeepAllItems();
                return;
            }
            var commands = new List<IMenuCommand>
                               {
                                   new MenuCommand(Resources.GameMenuCherryPick, OnStartCherryPick),
                                   new MenuCommand(Resources.GameMenuKeepAll, OnKeepAllItems),
                                   new MenuCommand(Resources.GameMenuExit)
                               };
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCorner, Resources.GameMenuExit, commands);
        }

        private void OnKeepAllItems()
        {
            foreach (FeedTileData tile in Game.ViewModel.Tiles)
            {
                // Eliminated tiles are always excluded; every other tile is included whether or
                // not it is obscured.
                if (tile.IsEliminated)
                {
                    tile.ExcludeTileFromConversion();
                    continue;
                }
                tile.IncludeTileInConversion();
            }
            Game.InvokeGameEventConfirmExit();
        }

        private void OnExitCherryPick()
        {
            foreach (FeedTileData tile in Game.ViewModel.Tiles)
            {
                // Say five tiles were obscured, two were later made visible, and one of those two
                // is eliminated: then exactly one tile is included.
                if (tile.IsObscured || tile.IsEliminated)
                {
                    tile.ExcludeTileFromConversion();
                    continue;
                }
                tile.IncludeTileInConversion();
            }
            Game.InvokeGameEventConfirmExit();
        }

        private void OnStartCherryPick()
        {
            // Progress must be Exiting before the next exit request so that the request finishes
            // the selection instead of showing the menu again.
            Game.Progress = ProgressEnum.Exiting;
            Game.InvokeGameEventKeyboardIcon(KeyboardIconEnum.Hidden);
            this.Game.InvokeGameEventShowMenu(MenuStyleEnum.QuickExit);
            foreach (FeedTileData tile in Game.ViewModel.Tiles)
            {
                // Every tile starts obscured, so a tile is kept only if it is made visible again
                // before the next exit request.
                tile.IsObscured = true;
                Game.InvokeObjectEventUpdate(tile);
            }
            Game.InvokeObjectEventZoom(Game.ViewModel.Tiles);
        }
    }
}
