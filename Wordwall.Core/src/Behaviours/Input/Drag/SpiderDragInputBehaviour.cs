using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// Spider diagrams: a node is dragged round its parent to another place in the ring of its
    /// siblings. The centre and the "+" node cannot be dragged. On the drop the view works out
    /// the new order and reports each node whose position changed.
    /// </summary>
    internal class SpiderDragInputBehaviour : SilentBehaviour, IDragInputBehaviour
    {
        public string Instruction
        {
            get { return null; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Drag; }
        }

        public TileData OnObjectCommandTileDragStart(TileData tile)
        {
            var spiderTile = tile as SpiderTileData;
            if (spiderTile == null || spiderTile.Parent == null || spiderTile.CircularTileType == CircularTileShapeEnum.Add)
            {
                return null;
            }
            // The "+" node would be left in the old ring, so it goes while a node is moved.
            SpiderHelper.RemoveAddTile(Game);
            Game.IsToolRunning = true;
            Game.InvokeObjectEventSound(SoundEnum.TilePickup, tile);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventTileDragStarting(tile);
            return tile;
        }

        public void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
        }

        public void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            Game.IsToolRunning = false;
        }

        /// <summary>
        /// Takes the node's new place in its parent's ring and lays the diagram out again.
        /// </summary>
        public void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position)
        {
            tile.Position = position;
            Game.InvokeObjectEventUpdate(tile);
            Game.InvokePanelEventArrange();
        }
    }
}
