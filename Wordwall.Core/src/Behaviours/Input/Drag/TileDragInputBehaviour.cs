/*
 * Drag-and-drop for tiles: a dropped tile either swaps with another tile or moves into a free
 * place, and then may be marked. Drag start raises the pickup events and sets IsToolRunning; drop
 * runs the inherited highlight handling, stops the drag, plays the drop sound and clears the flag
 * before acting on the targets. A tile target wins over a place target. Marking only happens when
 * the marking mode is not DontMark, and after each mark attempt the game checks whether all
 * markable tiles are correct.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    class TileDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        readonly MarkingEnum markingMode;

        public TileDragInputBehaviour(MarkingEnum markingMode)
        {
            this.markingMode = markingMode;
        }

        public override TileData OnObjectCommandTileDragStart(TileData tile)
        {
            Game.IsToolRunning = true;

            // Sounds
            Game.InvokeObjectEventSound(SoundEnum.TilePickup, tile);

            // Remove Adorner
            Game.InvokeObjectEventAdornerRemove(tile);

            // Drag start
            Game.InvokeObjectEventTileDragStarting(tile);

            return tile;
        }

        public override void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            base.OnObjectCommandTileDragDrop(tile, tileWidth, tileHeight, targets);

            Game.InvokeObjectEventTileDragStopped(tile);
            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            Game.IsToolRunning = false;

            // A null target list ends the drop after the stop events, with no move and no marking.
            if (targets == null) return;

            DragTarget tileTarget = targets.Find(t => t.Object is TileData);

            if (tileTarget == null)
            {
                DragTarget placeTarget = targets.Find(t => t.Object is PlaceData);
                if (placeTarget != null)
                {
                    TryMoveToPlace(tile, (PlaceData)placeTarget.Object);
                }
            }
            else
            {
                TileData otherTile = (TileData)tileTarget.Object;
                // Swapping exchanges positions with the tile underneath. The other tile is marked
                // without a sound so only the dropped tile plays one.
                otherTile.Swap(tile);
                Game.InvokeObjectEventBringToFront(otherTile);
                TryMarkTile(otherTile, false);
            }

            Game.InvokeObjectEventBringToFront(tile);
            TryMarkTile(tile, true);
        }

        void TryMoveToPlace(TileData tile, PlaceData place)
        {
            // Group list tiles need the target place to be a GroupListPlaceData, or the cast
            // throws.
            if (tile is GroupListTileData)
            {
                GroupListTileData listTile = (GroupListTileData)tile;
                GroupListPlaceData listPlace = (GroupListPlaceData)place;

                // See if any existing tiles are in the new place and cancel the move if so
                foreach (GroupListTileData other in Game.ViewModel.Tiles)
                {
                    // If another tile already holds the same group and position, the whole move is
                    // cancelled, including the list step below.
                    if (other.Group == listPlace.Group && other != tile && other.PositionWithinGroup == listPlace.PositionWithinGroup)
                    {
                        return;
                    }
                }

                listTile.Group = listPlace.Group;
                listTile.PositionWithinGroup = listPlace.PositionWithinGroup;
            }
            // NOT else if ... these should be mutually inclusive
            {
                // This plain block always runs after the group step, so a tile that is both a
                // group list and a list tile has its Position set too.
                if (tile is ListTileData)
                {
                    ListTileData listTile = (ListTileData)tile;
                    ListPlaceData listPlace = (ListPlaceData)place;

                    // See if any existing tiles are in the new place and cancel the move if so
                    foreach (ListTileData other in Game.ViewModel.Tiles)
                    {
                        // An occupied position cancels the move, so two list tiles never share a
                        // position through a drag.
                        if (other != tile && listPlace.Position == other.Position)
                        {
                            return;
                        }
                    }

                    listTile.Position = listPlace.Position;
                }
            }
        }

        void TryMarkTile(TileData tile, bool playSound)
        {
            if (tile == null || markingMode == MarkingEnum.DontMark) return;

            // Marking requires IMarkableTileData; any other tile type throws here when marking is
            // enabled.
            if (!(tile is IMarkableTileData)) throw new System.InvalidOperationException("tile must implement IMarkableTileData when using mark-on-drop");

            var markable = (IMarkableTileData)tile;
            // A tile is marked once. The update event and the correct/fail sound happen only on
            // that first mark, and the sound only when the tile is answered and playSound is set.
            if (!markable.IsMarked)
            {
                markable.Mark();
                Game.InvokeObjectEventUpdate(tile);

                if (markable.IsAnswered && playSound)
                {
                    Game.InvokeObjectEventSound(markable.IsCorrect ? SoundEnum.ChipMajor : SoundEnum.ChipFail, tile);
                }
            }

            // The success check runs on every call past the early return, even when the tile was
            // already marked.
            bool soDone = Game.AreAllMarkableTilesCorrect;

            if (soDone)
            {
                Game.OnGameSuccess();
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { TileDraggable = true };
        }
    }
}
