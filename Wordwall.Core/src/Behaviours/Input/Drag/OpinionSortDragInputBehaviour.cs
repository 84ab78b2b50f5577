using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// Allows tiles to be dragged "out" of the carousel of tiles and onto spots on a grid. If an OpinionSortTile
    /// is dragged onto a spot it will stick to it on drop.
    /// </summary>
    internal class OpinionSortDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        /// <summary>
        /// With ExclusiveSpaces no two sorted tiles may share a PositionOnScale, even on different
        /// rows.
        /// </summary>
        private readonly ExclusivityEnum exclusiveMode;

        public OpinionSortDragInputBehaviour(ExclusivityEnum exclusiveMode)
        {
            this.exclusiveMode = exclusiveMode;
        }




        public override TileData OnObjectCommandTileDragStart(TileData tile)
        {
            Game.IsToolRunning = true;
            Game.InvokeObjectEventSound(SoundEnum.TilePickup, tile);
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventTileDragStarting(tile);
            return tile;
        }

        /// <summary>
        /// While dragging, a hover over a place that cannot take the tile clears every highlight
        /// and skips the base highlighting, so no spot looks valid.
        /// </summary>
        public override void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            foreach (DragTarget target in targets)
            {
                var place = target.Object as OpinionSortPlaceData;

                if (place != null)
                {
                    // The dragged tile is excluded so that hovering over its own current spot does
                    // not count as filled.
                    bool exclusiveSpaceFilled = exclusiveMode == ExclusivityEnum.Exclusive && Game.ViewModel.Tiles.Exists(t => t != tile && !((OpinionSortTileData)t).IsUnsorted && ((OpinionSortTileData)t).PositionOnScale == place.PositionOnScale);
                    // This check applies in every exclusivity mode: any other sorted tile already
                    // in the place's row counts as filled.
                    bool exclusiveRowFilled = Game.ViewModel.Tiles.Exists(t => t != tile && !((OpinionSortTileData)t).IsUnsorted && ((OpinionSortTileData)t).Row == place.Row);

                    // This would be an error, no indication show it.
                    if (exclusiveSpaceFilled || exclusiveRowFilled)
                    {
                        foreach (PlaceData highlightPlace in Game.ViewModel.Places)
                        {
                            if (highlightPlace.IsHighlighted)
                            {
                                highlightPlace.IsHighlighted = false;
                                Game.InvokeObjectEventUpdate(highlightPlace);
                            }
                        }

                        // Returning here also skips the remaining targets and the base move
                        // handler.
                        return;
                    }
                }
            }

            base.OnObjectCommandTileDragMove(tile, tileWidth, tileHeight, targets);
        }



        // Drop a tile first determined if you have dropped the tile on another tile, then on a spot for a tile (place).
        public override void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            // Base handling, the stop event and the drop sound always run, even if the drop is
            // later rejected.
            base.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);

            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            Game.IsToolRunning = false;

            if (targets == null)
            {
                return;
            }

            // if the tile has been dragged on to a spot that is already occupied
            DragTarget answeredSpot = targets.Find(t => t.Object is TileData);
            // A tile under the drop point means the spot is taken, so the tiles swap rather than
            // stack.
            if (answeredSpot != null)
            {
                var over = (TileData)answeredSpot.Object;
                over.Swap(tile);
                Game.InvokeObjectEventBringToFront(over);
                Game.InvokeObjectEventBringToFront(tile);
            }
            else
            {
                // Assumes every tile is an OpinionSortTileData; this cast and the casts inside the
                // lambdas throw on any other type.
                var groupListSortTile = (OpinionSortTileData)tile;

                // tile has been dropped on a place. 
                DragTarget groupListSortPlaceTarget = targets.Find(t => t.Object is OpinionSortPlaceData);
                if (groupListSortPlaceTarget != null)
                {
                    var placeOver = (OpinionSortPlaceData)groupListSortPlaceTarget.Object;

                    // Dropping on the unsorted place adds the tile to the end of the bank; a tile
                    // already in the bank keeps its order.
                    if (placeOver.IsUnsorted)
                    {
                        // If the tile is not already in the unsorted bank, and we are dragging it over the unsorted spot behind the scales..
                        if (!groupListSortTile.IsUnsorted)
                        {
                            // Row and PositionOnScale of -1 mark the tile as off the grid.
                            groupListSortTile.UnsortedPosition = GetNextUnsortedPosition();
                            groupListSortTile.IsUnsorted = true;
                            groupListSortTile.Row = -1;
                            groupListSortTile.PositionOnScale = -1;
                        }
                    }
                    else if (!Game.ViewModel.Tiles.Exists(t => !((OpinionSortTileData)t).IsUnsorted && ((OpinionSortTileData)t).Row == placeOver.Row && ((OpinionSortTileData)t).PositionOnScale == placeOver.PositionOnScale))
                    {
                        if (exclusiveMode == ExclusivityEnum.Exclusive)
                        {
                            bool spaceTaken = Game.ViewModel.Tiles.Exists(t => (t != groupListSortTile) && !((OpinionSortTileData)t).IsUnsorted && ((OpinionSortTileData)t).PositionOnScale == placeOver.PositionOnScale);

                            //if spaces are exclusive, exit if the space is already taken
                            if (spaceTaken)
                            {
                                // Returning here skips BringToFront and leaves the tile's old
                                // state untouched.
                                return;
                            }

                            groupListSortTile.PositionOnScale = placeOver.PositionOnScale;
                        }
                        else
                        {
                            groupListSortTile.PositionOnScale = placeOver.PositionOnScale;
                        }

                        // Fix unsorted positions
                        if (groupListSortTile.IsUnsorted)
                        {
                            // Closes the gap left in the bank. For example, if positions 0,1,2,3
                            // are unsorted and tile 1 leaves, tiles 2 and 3 become 1 and 2.
                            foreach (OpinionSortTileData opTile in Game.ViewModel.Tiles)
                            {
                                if (opTile.IsUnsorted && opTile.UnsortedPosition > groupListSortTile.UnsortedPosition)
                                {
                                    opTile.UnsortedPosition -= 1;
                                }
                            }

                            groupListSortTile.IsUnsorted = false;
                            groupListSortTile.UnsortedPosition = -1;
                        }

                        // decides which row the tile goes into on the basis of the spot it was dragged on
                        if (placeOver.Row != groupListSortTile.Row)
                        {
                            // Row we dropped it onto is filled
                            if (Game.ViewModel.Tiles.Exists(t => (t != groupListSortTile) && !((OpinionSortTileData)t).IsUnsorted && ((OpinionSortTileData)t).Row == placeOver.Row))
                            {
                                // Look for an empty row to drop this tile into.
                                int rows = ((TwinData)Game.ContentData).PrimaryItems.Count;

                                for (int i = 0; i < rows; i++)
                                {
                                    if (!Game.ViewModel.Tiles.Exists(t => (t != groupListSortTile) && !((OpinionSortTileData)t).IsUnsorted && ((OpinionSortTileData)t).Row == i))
                                    {
                                        groupListSortTile.Row = i;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                groupListSortTile.Row = placeOver.Row;
                            }
                        }
                    }

                    Game.InvokeObjectEventBringToFront(tile);
                }
            }
        }

        // Gets the next unique index for tiles returned to an unsorted state
        private int GetNextUnsortedPosition()
        {
            // Starting at -1 means an empty bank gives position 0; otherwise the result is one
            // above the highest position in use.
            int highest = -1;
            foreach (OpinionSortTileData tile in Game.ViewModel.Tiles)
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
