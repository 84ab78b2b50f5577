/*
 * Handles dragging tiles in a group-and-list sorting game. Picking up or dropping a tile sets or
 * clears Game.IsToolRunning and plays sounds. A drop onto another tile swaps the two tiles.
 * Otherwise, a drop onto a place moves the tile either into the unsorted pool, at the end of the
 * unsorted positions, or into an empty group slot; in that case the pool closes the gap the tile
 * left. Each tile that changes may then be marked according to the marking mode. When all markable
 * tiles are correct, the game success handler runs.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    internal class GroupListSortDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        private readonly MarkingEnum markingMode;

        public GroupListSortDragInputBehaviour(MarkingEnum markingMode)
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
            // A null list means nothing lies under the drop point. The drop sound and tool state
            // have already been handled.
            if (targets == null)
            {
                return;
            }

            // Tile targets take precedence over places, so a drop that hits both a tile and a
            // place swaps the tiles and never moves the tile into the place.
            var target = targets.Find(t => t.Object is TileData);
            if (target != null)
            {
                TileData tileOver = (TileData)target.Object;
                tileOver.Swap(tile);
                Game.InvokeObjectEventBringToFront(tileOver);
                Game.InvokeObjectEventBringToFront(tile);

                TryMarkTile(tileOver);
                TryMarkTile(tile);
                return;
            }

            // These casts assume every tile in this game is a GroupListSortTileData; any other
            // tile type throws InvalidCastException here or in the loops below.
            var sortTile = (GroupListSortTileData)tile;
            var placeTarget = targets.Find(t => t.Object is GroupListSortPlaceData);
            if (placeTarget != null)
            {
                var placeOver = (GroupListSortPlaceData)placeTarget.Object;

                if (placeOver.IsUnsorted)
                {
                    // Dropping a tile that is already unsorted onto the unsorted area leaves its
                    // position unchanged; only bring-to-front happens.
                    if (!sortTile.IsUnsorted)
                    {
                        sortTile.UnsortedPosition = GetNextUnsortedPosition();
                        sortTile.IsUnsorted = true;
                        // Group and PositionWithinGroup of -1 mean the tile is in no group slot.
                        sortTile.Group = -1;
                        sortTile.PositionWithinGroup = -1;
                        TryMarkTile(tile);
                    }
                }
                else
                {
                    // A slot counts as occupied only when some tile with IsAnswered set has that
                    // group and position. Dropping onto an occupied slot leaves the dragged tile
                    // where it was.
                    bool placeIsEmpty = Game.ViewModel.Tiles.Find(t => ((GroupListSortTileData)t).IsAnswered && ((GroupListSortTileData)t).Group == placeOver.Group && ((GroupListSortTileData)t).PositionWithinGroup == placeOver.PositionWithinGroup) == null;
                    if (placeIsEmpty)
                    {
                        if (sortTile.IsUnsorted)
                        {
                            // Closes the gap in the unsorted pool. With positions 0,1,2,3,
                            // removing the tile at 1 moves 2 to 1 and 3 to 2, so the positions
                            // stay contiguous for GetNextUnsortedPosition.
                            foreach (GroupListSortTileData gtile in Game.ViewModel.Tiles)
                            {
                                if (gtile.IsUnsorted && gtile.UnsortedPosition > sortTile.UnsortedPosition)
                                {
                                    gtile.UnsortedPosition--;
                                }
                            }
                            sortTile.IsUnsorted = false;
                            sortTile.UnsortedPosition = -1;
                        }
                        sortTile.Group = placeOver.Group;
                        sortTile.PositionWithinGroup = placeOver.PositionWithinGroup;
                        TryMarkTile(tile);
                    }
                }
                Game.InvokeObjectEventBringToFront(tile);
            }
        }

        /// <summary>
        /// Does nothing for null or in DontMark mode. Otherwise it requires an IMarkableTileData,
        /// marks the tile and refreshes it. It then either ends the game with success or plays a
        /// pass or fail sound for an answered tile.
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

            IMarkableTileData markableTile = (IMarkableTileData)tile;
            markableTile.Mark();
            Game.InvokeObjectEventUpdate(tile);

            bool success = Game.AreAllMarkableTilesCorrect;
            if (success)
            {
                // all correct! ding!
                Game.OnGameSuccess();
            }
            else
            {
                if (markableTile.IsAnswered)
                {
                    Game.InvokeObjectEventSound(markableTile.IsCorrect ? SoundEnum.ChipMajor : SoundEnum.ChipFail, tile);
                }
            }
        }

        /// <summary>
        /// Returns one past the highest position held by an unsorted tile, or 0 when no tile is
        /// unsorted (-1 + 1). For positions 0,1,4 it returns 5, so the new tile goes after all the
        /// others.
        /// </summary>
        private int GetNextUnsortedPosition()
        {
            int maximum = -1;
            foreach (GroupListSortTileData tile in Game.ViewModel.Tiles)
            {
                if (tile.IsUnsorted && tile.UnsortedPosition > maximum)
                {
                    maximum = tile.UnsortedPosition;
                }
            }
            maximum++;
            return maximum;
        }

        public override Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Core.View.ThemeCapabilities { TileDraggable = true };
        }
    }
}
