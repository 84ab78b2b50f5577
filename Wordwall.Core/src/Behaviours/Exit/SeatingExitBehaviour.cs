using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Localization;
using StringExtensions = MILATOR.Wordwall.Toolbox.Xml.StringExtensions;

namespace MILATOR.Wordwall.Core.Behaviours.Exit
{
    /// <summary>
    /// Operates between the menu and the Game to add any behaviour that is specific to the type of Game.
    /// </summary>
    internal class SeatingExitBehaviour : SilentBehaviour, IExitBehaviour
    {
        /// <summary>
        /// Offers the keep/restore menu only when the tiles differ from the stored content;
        /// otherwise exit is confirmed at once.
        /// </summary>
        public void OnGameCommandRequestExit()
        {
            var contentData = (SeatingData) Game.ContentData;

            bool changes = false;

            // Check if the points are different to those in the original data, or the places
            // have different coordinates to those in the original data.

            int i;
            // Compares only as many entries as both lists hold, so extra tiles or extra points
            // items are never checked here. Tags are stripped first so markup in the tile text
            // does not count as a change.
            for (i = 0; i < contentData.PointsItems.Count && i < Game.ViewModel.Tiles.Count; i++)
            {
                var tile = Game.ViewModel.Tiles[i];
                var item = contentData.PointsItems[i];
                if (StringExtensions.StripTags(tile.PrimaryBottomText) != item.Integer.ToString())
                {
                    changes = true;
                    break;
                }
            }

            // Indexes PlaceItems by tile index, so PlaceItems must hold at least as many entries
            // as there are tiles or the indexer throws.
            for (i = 0; i < Game.ViewModel.Tiles.Count; i++)
            {
                var tile = (SeatingGridTileData) Game.ViewModel.Tiles[i];
                var item = contentData.PlaceItems[i];
                bool xChanged = tile.X != item.Integer1;
                bool yChanged = tile.Y != item.Integer2;
                if (xChanged || yChanged)
                {
                    changes = true;
                    break;
                }
            }

            // Nothing differs, so there is nothing to keep and no menu is needed.
            if (!changes)
            {
                Game.InvokeGameEventConfirmExit();
                return;
            }

            var commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestoreOriginal, OnRestoreChanges));
            commands.Add(new MenuCommand(Resources.GameMenuKeepChanges, OnKeepChanges));
            commands.Add(new MenuCommand(Resources.GameMenuDontExit, OnCancel));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCorner, Resources.GameMenuExit, commands);

        }

        private void OnCancel()
        {
        }

        /// <summary>
        /// Exits without writing tile state back, leaving the stored content as it was.
        /// </summary>
        private void OnRestoreChanges()
        {
            Game.InvokeGameEventConfirmExit();
        }

        /// <summary>
        /// Rebuilds the points list from the tiles, so its order follows the tile order. A tile
        /// with null bottom text adds no points item, which shifts later entries down by one. Each
        /// tile already keeps its seat in its own name item, so positions need no writing here.
        /// </summary>
        private void OnKeepChanges()
        {
            var contentData = (SeatingData) Game.ContentData;
            contentData.PointsItems.Clear();
            foreach (SeatingGridTileData tile in Game.ViewModel.Tiles.Cast<SeatingGridTileData>())
            {
                if (tile.PrimaryBottomText != null)
                {
                    // After tags are stripped the text must parse as an int; otherwise int.Parse
                    // throws and exit is not confirmed.
                    contentData.PointsItems.Add(new Item { Integer = int.Parse(StringExtensions.StripTags(tile.PrimaryBottomText)) });
                }
            }
            Game.IsContentChanged = true;
            Game.InvokeGameEventConfirmExit();
        }
    }
}
