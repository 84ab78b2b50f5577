/*
 * Lets list sort tiles be dragged onto answer places, onto an unsorted bank, or onto another tile.
 * Starting a drag marks the tool as running, plays the pickup sound and removes the adorner. A
 * drop first lets the base class run, then ends the drag and plays the drop sound. If the drop
 * lands on a tile, the two tiles swap. If it lands on a place, the tile's bank position or answer
 * position is updated. Bank positions are kept contiguous from 0. TryMarkTile marks the moved
 * tiles and can end the game with success.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// Allows tiles to be dragged "out" of the carousel of tiles and onto spots on the vertical lists. Each place
    /// represents an answer.
    /// </summary>
    internal class ListSortDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        /// <summary>
        /// With DontMark no tile is ever marked. With MarkOnDrop swapped tiles are marked too. Any
        /// other mode still marks tiles dropped on places.
        /// </summary>
        private readonly MarkingEnum markingMode;

        public ListSortDragInputBehaviour(MarkingEnum markingMode)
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
            Game.IsToolRunning = false;

            // A drop over nothing leaves the tile's state unchanged, though the drag-stopped event
            // and the drop sound have already been sent.
            if (targets == null)
            {
                return;
            }

            // A tile target wins over a place target when both are under the drop.
            DragTarget answeredSpot = targets.Find(t => t.Object is TileData);
            if (answeredSpot != null)
            {
                var over = (TileData)answeredSpot.Object;
                over.Swap(tile);
                Game.InvokeObjectEventBringToFront(over);
                Game.InvokeObjectEventBringToFront(tile);
                if (markingMode == MarkingEnum.MarkOnDrop)
                {
                    TryMarkTile(over);
                    TryMarkTile(tile);
                }
            }
            else
            {
                // The cast throws for tiles that are not list sort tiles.
                var listSortTile = (ListSortTileData)tile;
                DragTarget listSortPlaceTarget = targets.Find(t => t.Object is ListSortPlaceData);
                if (listSortPlaceTarget != null)
                {
                    var placeOver = (ListSortPlaceData)listSortPlaceTarget.Object;
                    if (placeOver.IsUnsorted)
                    {
                        // If the tile is not already in the unsorted bank, and we are dragging it over the unsorted spot..
                        if (!listSortTile.IsUnsorted)
                        {
                            // The tile is appended to the end of the bank: with bank positions 0,
                            // 1 and 2 it gets 3. An answer position of -1 means it has no answer.
                            listSortTile.UnsortedPosition = GetNextUnsortedPosition();
                            listSortTile.IsUnsorted = true;
                            listSortTile.AnswerPosition = -1;
                            TryMarkTile(tile);
                        }
                    }
                    else if (Game.ViewModel.Tiles.Find(t => ((ListSortTileData)t).IsAnswered && ((ListSortTileData)t).AnswerPosition == placeOver.AnswerPosition && !((ListSortTileData)t).IsEliminated) == null)
                    {
                        // Fix unsorted positions
                        if (listSortTile.IsUnsorted)
                        {
                            // This closes the gap the tile leaves in the bank. If the bank holds
                            // positions 0 to 3 and the tile at 1 leaves, the tiles at 2 and 3 move
                            // to 1 and 2.
                            foreach (ListSortTileData opTile in Game.ViewModel.Tiles)
                            {
                                if (opTile.IsUnsorted && opTile.UnsortedPosition > listSortTile.UnsortedPosition)
                                {
                                    opTile.UnsortedPosition -= 1;
                                }
                            }

                            listSortTile.IsUnsorted = false;
                            listSortTile.UnsortedPosition = -1;
                        }

                        // This is reached only when no answered, non-eliminated tile holds this
                        // answer position. Otherwise the drop changes nothing but the tile's
                        // z-order.
                        listSortTile.AnswerPosition = placeOver.AnswerPosition;
                        TryMarkTile(tile);
                    }

                    Game.InvokeObjectEventBringToFront(tile);
                }
            }
        }

        /// <summary>
        /// Returns at once for null or under DontMark. Otherwise it throws unless the tile is
        /// markable, then marks it and pushes the update to the view.
        /// </summary>
        private void TryMarkTile(TileData tile)
        {
            if (tile == null || markingMode == MarkingEnum.DontMark)
            {
                return;
            }

            if (!(tile is IMarkableTileData))
            {
                throw new System.InvalidOperationException("tile must implement IMarkableTileData when using mark-on-drop");
            }

            var markableTile = (IMarkableTileData)tile;
            markableTile.Mark();
            Game.InvokeObjectEventUpdate(tile);

            // If we've got all the tiles right then complete, otherwise play the correct/incorrect sound if the tile has been answered
            if (Game.AreAllMarkableTilesCorrect)
            {
                Game.OnGameSuccess();
            }
            else if (markableTile.IsAnswered)
            {
                // The major chip sound plays for a correct answer and the fail chip sound for an
                // incorrect one.
                Game.InvokeObjectEventSound(markableTile.IsCorrect ? SoundEnum.ChipMajor : SoundEnum.ChipFail, tile);
            }
        }

        /// <summary>
        /// Scans all tiles and returns the highest bank position plus one, which is 0 when the bank
        /// is empty.
        /// </summary>
        private int GetNextUnsortedPosition()
        {
            int highest = -1;
            foreach (ListSortTileData tile in Game.ViewModel.Tiles)
            {
                if (tile.IsUnsorted && (tile.UnsortedPosition > highest))
                {
                    highest = tile.UnsortedPosition;
                }
            }

            highest++;

            return highest;
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { TileDraggable = true };
        }
    }
}
