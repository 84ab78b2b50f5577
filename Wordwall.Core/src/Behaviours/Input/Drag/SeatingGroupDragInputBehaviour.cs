/*
 * Lets a seating-grid tile be dragged onto another seating-grid tile so that the two exchange
 * their groups. Drag start plays the pickup sound, clears the tile's adorner and sets the game's
 * tool-running flag. The drop clears that flag and swaps groups with the first seating-grid
 * target, if there is one.
 */
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// A drag input behaviour for seating names or seating points games where the tiles themselves have groups which may be changed by dragging
    /// </summary>
    internal class SeatingGroupDragInputBehaviour : PlaceHightlightDragInputBehaviour, IDragInputBehaviour
    {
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
            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);

            Game.IsToolRunning = false;

            // The dragged tile is cast directly, so dragging any other tile type throws
            // InvalidCastException here.
            var t1 = (SeatingGridTileData)tile;

            // Only the first target that is a seating-grid tile is used, and other targets are
            // ignored.
            var dragTarget = targets.FirstOrDefault(t => t.Object is SeatingGridTileData);
            if (dragTarget != null)
            {
                var t2 = (SeatingGridTileData)dragTarget.Object;
                t1.SwapGroup(t2);
                // Both tiles are refreshed because SwapGroup changes each of them.
                Game.InvokeObjectEventUpdate(t1);
                Game.InvokeObjectEventUpdate(t2);
                Game.InvokeObjectEventBringToFront(t2);
            }

            // Comes after the target's bring-to-front so the dragged tile finishes on top.
            Game.InvokeObjectEventBringToFront(tile);
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities()
            {
                TileDraggable = true
            };
        }
    }
}
