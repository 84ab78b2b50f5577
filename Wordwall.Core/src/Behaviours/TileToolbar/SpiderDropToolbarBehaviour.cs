/*
 * Lets a tile dragged from the toolbar become a new node in a spider diagram. Dropping on an add
 * placeholder puts the new node in that placeholder's slot under its parent. Dropping on any other
 * spider tile appends it as the last child one level deeper. The placeholder is removed, the node
 * is created from the dragged tile's text, and the tile is removed from the toolbar.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.TileToolbar
{
    internal class SpiderDropToolbarBehaviour : SilentBehaviour, ITileToolbarBehaviour
    {
        public void Initialize()
        {
            Game.InvokeGameEventShowTileToolbar(true, true);
        }

        public void OnGameCommandTileToolbarDrop(TileData tile, List<DragTarget> targets)
        {
            // Only the first target is used; an empty list throws from the indexer.
            DragTarget target = targets[0];
            var tileData = target.Object as SpiderTileData;
            if (tileData == null)
            {
                return;
            }

            int level;
            int position;

            if (tileData.CircularTileType == CircularTileShapeEnum.Add)
            {
                level = tileData.Level;
                position = tileData.Position;
                // Level and position are copied from the placeholder before tileData is switched
                // to its parent.
                tileData = tileData.Parent;
            }
            else
            {
                level = tileData.Level + 1;
                // Example: a node at level 1 with 3 children gets the new node at level 2,
                // position 3.
                position = tileData.Children.Count;
            }                
            
            SpiderHelper.RemoveAddTile(Game);

            var item = new Item() { Text = tile.PrimaryText };
            var side = new SpiderTileData(item, tileData, level, position);
            Game.ViewModel.Tiles.Add(side);
            tileData.Children.Add(side);
            Game.InvokeObjectEventTileCreate(side);
            Game.InvokeGameEventRemoveFromTileToolbar(tile);
        }

        public void OnGameCommandTileToolbarSelect(TileData tile)
        {
            //nothing to do
        }

        public void OnGameCommandTileToolbarDismiss(TileData tile)
        {
            //nothing to do
        }
    }
}
