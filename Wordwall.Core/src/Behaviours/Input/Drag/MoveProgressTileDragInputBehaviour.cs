/*
 * Ends a tile drag by swapping the dragged tile with the first tile it was dropped on, scoring
 * each successful swap, and optionally marking the tiles involved. OnObjectCommandTileDragStart
 * sets the game's tool-running flag and raises the pickup sound, adorner removal and drag-start
 * events. OnObjectCommandTileDragDrop clears that flag, applies the swap, and then passes each
 * affected tile through TryMarkTile. TryMarkTile may end the game with success once every markable
 * tile is correct.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    internal class MoveProgressTileDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        /// <summary>
        /// Fixed per instance. DontMark turns TryMarkTile into a no-op, and any other value
        /// requires the tiles to be markable.
        /// </summary>
        private readonly MarkingEnum markingMode;

        public MoveProgressTileDragInputBehaviour(MarkingEnum markingMode)
        {
            this.markingMode = markingMode;
        }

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
            base.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);

            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);

            // The drag is stopped and the tool flag cleared before the null check, so a drop with
            // no target list still ends the drag.
            Game.IsToolRunning = false;

            if (targets == null)
            {
                return;
            }

            var firstTarget = targets.Find(t => t.Object is TileData);
            if (firstTarget != null)
            {
                var target = (TileData)firstTarget.Object;
                // Scoring and marking of the target happen only when Swap reports success. The
                // dragged tile is still brought to front and marked when nothing was swapped.
                if (target.Swap(tile))
                {
                    Game.IncreaseScore();

                    Game.InvokeObjectEventBringToFront(target);
                    // The target is marked without sound, so only the dragged tile's marking can
                    // play a chip.
                    TryMarkTile(target, false);
                }
            }

            // Runs after the target's bring-to-front so the dragged tile ends up on top.
            Game.InvokeObjectEventBringToFront(tile);
            TryMarkTile(tile, true);
        }

        /// <summary>
        /// Throws InvalidOperationException when marking is enabled and the tile is not
        /// IMarkableTileData. A tile that is already marked is left as it is, but the all-correct
        /// check below still runs on every call.
        /// </summary>
        private void TryMarkTile(TileData tile, bool playSound)
        {
            if (tile == null || markingMode == MarkingEnum.DontMark)
            {
                return;
            }
            else if (!(tile is IMarkableTileData))
            {
                throw new InvalidOperationException("tile must implement IMarkableTileData when using mark-on-drop");
            }

            var markableTile = (IMarkableTileData)tile;

            if (!markableTile.IsMarked)
            {
                markableTile.Mark();
                Game.InvokeObjectEventUpdate(tile);

                // The sound depends on the answer only when the tile counts as answered: a correct
                // tile plays ChipMinor and any other plays ChipFail. An unanswered tile is marked
                // silently.
                if (markableTile.IsAnswered)
                {
                    if (playSound)
                    {
                        Game.InvokeObjectEventSound(markableTile.IsCorrect ? SoundEnum.ChipMinor : SoundEnum.ChipFail, tile);
                    }
                }
            }

            var finished = Game.AreAllMarkableTilesCorrect;
            if (finished)
            {
                Game.OnGameSuccess();
            }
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
