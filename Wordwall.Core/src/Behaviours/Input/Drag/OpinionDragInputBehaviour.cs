using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// Allows tiles to be dragged "out" of the carousel of tiles and onto spots on the scales. If an OpinionTile
    /// is dragged onto a spot it will stick to it on drop.
    /// </summary>
    internal class OpinionDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        /// <summary>
        /// Starting a drag sets IsToolRunning, plays the pickup sound and removes any adorner
        /// before announcing the drag, so nothing stays drawn on the tile while it moves.
        /// </summary>
        public override TileData OnObjectCommandTileDragStart(TileData tile)
        {
            Game.IsToolRunning = true;
            Game.InvokeObjectEventSound(SoundEnum.TilePickup, tile);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventTileDragStarting(tile);
            return tile;
        }

        public override void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            // The base handler runs first so its place highlighting is handled before the tile is
            // swapped or moved.
            base.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);

            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            Game.IsToolRunning = false;

            // A null target list means the drop hit nothing; the tile gets no new position but the
            // drag-stopped event and drop sound have still fired.
            if (targets == null)
            {
                return;
            }

            // if the tile has been dragged on to another tile then swap the two tiles
            DragTarget answeredSpot = targets.Find(t => t.Object is TileData);
            // Dropping on another tile takes priority over any place under it; the two tiles swap
            // and both come to the front.
            if (answeredSpot != null)
            {
                var over = (TileData)answeredSpot.Object;
                over.Swap(tile);
                Game.InvokeObjectEventBringToFront(over);
                Game.InvokeObjectEventBringToFront(tile);
            }
            else
            {
                // The cast assumes every tile in this activity is an OpinionTileData and throws on
                // any other tile type.
                var opTile = (OpinionTileData)tile;
                DragTarget opinPalceTarget = targets.Find(t => t.Object is OpinionPlaceData);
                if (opinPalceTarget != null)
                {
                    var opinPlace = (OpinionPlaceData)opinPalceTarget.Object;
                    // Only the scale position is copied from the place; a drop on anything else
                    // leaves the tile where it was.
                    opTile.PositionOnScale = opinPlace.PositionOnScale;
                    Game.InvokeObjectEventBringToFront(tile);
                }
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { TileDraggable = true };
        }
    }
}
