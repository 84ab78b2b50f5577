/*
 * Handles an exit request for a tree-shaped game by showing a three-choice menu: restore the
 * original, keep changes, or stay. Restoring confirms the exit and leaves the stored content
 * untouched. Cancelling does nothing. Keeping clears the content's item tree and rebuilds it from
 * the on-screen tiles, then flags the content as changed and confirms the exit. The rebuild starts
 * at each level-0 tile and recurses through its children, so the saved tree follows the tile
 * hierarchy.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
    /// <summary>
    /// Operates between the menu and the Game to add any behaviour that is specific to the type of Game.
    /// </summary>
    internal class SpiderExitBehaviour : SilentBehaviour, IExitBehaviour
    {
        /// <summary>
        /// The menu is shown on every exit request, because nothing compares the tiles with the
        /// stored content first.
        /// </summary>
        public void OnGameCommandRequestExit()
        {
            var commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestoreOriginal, OnRestoreChanges));
            commands.Add(new MenuCommand(Resources.GameMenuKeepChanges, OnKeepChanges));
            commands.Add(new MenuCommand(Resources.GameMenuDontExit, OnCancel));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCorner, Resources.GameMenuExit, commands);
        }

        private void OnCancel()
        {
        }

        private void OnRestoreChanges()
        {
            Game.InvokeGameEventConfirmExit();
        }

        private void OnKeepChanges()
        {
            var contentData = (TreeData) Game.ContentData;
            // Clearing first means the saved tree holds only what is rebuilt from the tiles.
            // Level-0 tiles become roots, and KeepTile adds their descendants below them.
            contentData.Items.Clear();

            foreach (SpiderTileData tile in Game.ViewModel.Tiles)
            {
                if (tile.Level == 0)
                {
                    KeepTile(tile, null);
                }
            }

            contentData.Prune();
            Game.IsContentChanged = true;
            Game.InvokeGameEventConfirmExit();
        }

        /// <summary>
        /// Adds a new item under parentItem, or to the top-level item list when parentItem is null.
        /// It then copies the tile's primary text and recurses into each child. An Add-type tile
        /// returns before anything is created, so that tile and its whole subtree are left out of
        /// the saved tree.
        /// </summary>
        private void KeepTile(SpiderTileData tile, Item parentItem)
        {
            if (tile.CircularTileType == CircularTileShapeEnum.Add)
            {
                return;
            }
            var newItem = new Item();
            if (parentItem == null)
            {
                Game.ContentData.Items.Add(newItem);
            }
            else
            {
                parentItem.Items.Add(newItem);
            }

            newItem.Text = tile.PrimaryText;
            foreach (SpiderTileData child in tile.Children)
            {
                KeepTile(child, newItem);
            }
        }
    }
}
