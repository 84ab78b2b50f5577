/*
 * Drag handling for seating grids: a dropped tile takes the X and Y of the grid place it lands on.
 * It passes DontMark to TileDragInputBehaviour, so the inherited drop logic does swap and place
 * moves but never marks tiles or checks for success. Instruction and Mode supply the text and
 * input mode for dragging.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    class SeatingDragInputBehaviour : TileDragInputBehaviour, IDragInputBehaviour
    {
        public SeatingDragInputBehaviour()
            : base(MarkingEnum.DontMark)
        {
        }

        public string Instruction
        {
            get { return Resources.ControlDragToMove; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Drag; }
        }

        /// <summary>
        /// Declared with new rather than override, so a call made through a variable typed as the
        /// base class runs the base override instead of this method.
        /// </summary>
        public new TileData OnObjectCommandTileDragStart(MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData tile)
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

            SeatingGridTileData gridTile = (SeatingGridTileData)tile;

            // Only the first grid place among the targets is used; without one the tile's X and Y
            // are left unchanged.
            DragTarget gridTarget = targets.Find(t => t.Object is GridPlaceData);

            if (gridTarget != null)
            {
                GridPlaceData gridPlace = (GridPlaceData)gridTarget.Object;
                gridTile.X = gridPlace.X;
                gridTile.Y = gridPlace.Y;
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { TileDraggable = true };
        }
    }
}
