/*
 * Handles dragging tiles in a sentence-sorting game. Drag start sets the tool-running flag and
 * signals that a drag began. On drop, the base class clears place highlights first, then the drag
 * is ended and the tile is resolved. A tile target takes priority and the two tiles are swapped;
 * otherwise a sorting place lets the tile join the unsorted area or take a sentence slot. New
 * unsorted tiles take the next UnsortedPosition (max plus one), and the gap is closed when a tile
 * leaves. TryMarkTile marks tiles unless the mode is DontMark, and it ends the game in success
 * once all markable tiles are correct.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// Swaps over HiddenTiles when a new one is dropped on top of it. Swaps the position of
    /// the tile when dropped on top of WordPlaceData
    /// </summary>
    internal class MissingWordSortDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        /// <summary>
        /// DontMark disables TryMarkTile entirely; the swap branch also requires MarkOnDrop before
        /// it marks.
        /// </summary>
        private readonly MarkingEnum markingMode;

        public MissingWordSortDragInputBehaviour(MarkingEnum markingMode)
        {
            this.markingMode = markingMode;
        }

        /// <summary>
        /// Returns the tile it was given, so the picked-up tile is the one that is dragged.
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
            // The base call clears any place highlights left by drag moves before the drop is
            // resolved.
            base.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);
            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            Game.IsToolRunning = false;

            // A null list ends the drop here, after the drag-stopped event, drop sound and flag
            // reset have already run.
            if (targets == null)
            {
                return;
            }

            // Tile targets win over place targets: the first TileData in the list is used even
            // when a place was also hit.
            DragTarget target = targets.Find(t =>
                                                {
                                                    return t.Object is TileData;
                                                });
            if (target != null)
            {
                TileData targetTile = (TileData) target.Object;
                // After the swap, both tiles are brought to front, target first and then the
                // dragged tile.
                targetTile.Swap(tile);
                Game.InvokeObjectEventBringToFront(targetTile);
                Game.InvokeObjectEventBringToFront(tile);
                if (markingMode == MarkingEnum.MarkOnDrop)
                {
                    TryMarkTile(targetTile);
                    TryMarkTile(tile);
                }
            }
            else
            {
                // This branch needs every tile to be MissingWordSortTileData, for this cast and
                // for the loops over Tiles below.
                MissingWordSortTileData t = (MissingWordSortTileData)tile;
                DragTarget target2 = targets.Find(tar =>
                {
                    return tar.Object is MissingWordSortPlaceData;
                });

                if (target2 != null)
                {
                    var placeOver = (MissingWordSortPlaceData)target2.Object;
                    // Dropping on the unsorted place acts only for a tile that is not already
                    // unsorted. The tile is appended after the last unsorted position and its
                    // sentence slot is set to -1.
                    if (placeOver.IsUnsorted)
                    {
                        if (!t.IsUnsorted)
                        {
                            t.UnsortedPosition = GetNextUnsortedPosition();
                            t.IsUnsorted = true;
                            t.PositionWithinSentence = -1;
                            TryMarkTile(tile);
                        }
                    }
                    else
                    {
                        // canPlace is true when no answered, non-eliminated tile already holds
                        // this place's PositionWithinSentence. Find returns null when nothing
                        // matches.
                        bool canPlace = Game.ViewModel.Tiles.Find(tt => ((MissingWordSortTileData)tt).IsAnswered &&
                                                                ((MissingWordSortTileData)tt).PositionWithinSentence == placeOver.PositionWithinSentence &&
                                                                ((MissingWordSortTileData)tt).IsEliminated == false) == null;

                        if (canPlace)
                        {
                            if (t.IsUnsorted)
                            {
                                // Closes the gap the tile leaves. For example, with unsorted
                                // positions 0, 1, 2 and 3 and t at 1, the tiles at 2 and 3 drop to
                                // 1 and 2. t is not greater than itself, so it is skipped, and it
                                // is then cleared to -1.
                                foreach (MissingWordSortTileData missing in Game.ViewModel.Tiles)
                                {
                                    if (missing.IsUnsorted && missing.UnsortedPosition > t.UnsortedPosition)
                                    {
                                        missing.UnsortedPosition--;
                                    }
                                }
                                t.IsUnsorted = false;
                                t.UnsortedPosition = -1;
                            }
                            // A tile moving between two sentence slots also lands here, skipping
                            // the gap step because it was not unsorted.
                            t.PositionWithinSentence = placeOver.PositionWithinSentence;
                            t.WordIndex = placeOver.WordIndex;
                            TryMarkTile(tile);
                        }
                    }
                    // The tile is brought to front whenever a place was hit, even when the move
                    // was refused.
                    Game.InvokeObjectEventBringToFront(tile);
                }
            }
        }

        /// <summary>
        /// Marks the tile and sends an update. If every markable tile is then correct, the game
        /// ends in success. Otherwise an answered tile gets a correct or fail sound. Throws when
        /// marking is on and the tile does not implement IMarkableTileData.
        /// </summary>
        private void TryMarkTile(TileData tile)
        {
            if (tile == null || markingMode == MarkingEnum.DontMark)
            {
                return;
            }

            if (!(tile is IMarkableTileData))
            {
                throw new InvalidOperationException("tile must implement IMarkableTileData when using mark-on-drop");
            }

            IMarkableTileData markableTile = ((IMarkableTileData)tile);

            markableTile.Mark();
            Game.InvokeObjectEventUpdate(tile);

            bool allCorrect = Game.AreAllMarkableTilesCorrect;

            if (allCorrect)
            {
                Game.OnGameSuccess();
            }
            else if (markableTile.IsAnswered)
            {
                Game.InvokeObjectEventSound(markableTile.IsCorrect ? SoundEnum.ChipMajor : SoundEnum.ChipFail, tile);
            }
        }

        /// <summary>
        /// Returns one past the highest unsorted position, or 0 when no tile is unsorted, because
        /// max starts at -1. For example, unsorted positions 0, 1 and 4 give 5.
        /// </summary>
        private int GetNextUnsortedPosition()
        {
            int max = -1;
            foreach (MissingWordSortTileData tile in Game.ViewModel.Tiles)
            {
                if (tile.IsUnsorted && tile.UnsortedPosition > max)
                {
                    max = tile.UnsortedPosition;
                }
            }
            max++;
            return max;
        }

        /// <summary>
        /// Asks the theme only for draggable tiles.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            ThemeCapabilities cap = new ThemeCapabilities();
            cap.TileDraggable = true;
            return cap;
        }
    }
}
