/*
 * Base for drag behaviours that keep place highlights in step with a dragged tile. Each move
 * highlights exactly the places that appear in the target list and clears the rest. Only places
 * whose flag changes are sent an update. A drop clears every highlight. Subclasses supply the
 * drag-start step and may extend drop and move, while spider-tile drags are ignored.
 */
using System.Collections.Generic;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    /// <summary>
    /// Highlights Places when they are overlapped.
    /// </summary>
    internal abstract class PlaceHightlightDragInputBehaviour : SilentBehaviour, IDragInputBehaviour
    {
        public InputModeEnum Mode
        {
            get { return InputModeEnum.Drag; }
        }

        public virtual string Instruction
        {
            get { return Resources.ControlDragToMove; }
        }

        public abstract TileData OnObjectCommandTileDragStart(TileData tile);

        /// <summary>
        /// Empty, so spider-tile drags have no effect through this class.
        /// </summary>
        public void OnObjectCommandSpiderTileDrag(SpiderTileData tile, int position)
        {
        }

        /// <summary>
        /// Clears every lit place and sends an update only for those that were lit.
        /// MissingWordSortDragInputBehaviour calls this before it resolves its drop.
        /// </summary>
        public virtual void OnObjectCommandTileDragDrop(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            foreach (PlaceData place in Game.ViewModel.Places)
            {
                if (place.IsHighlighted)
                {
                    place.IsHighlighted = false;
                    Game.InvokeObjectEventUpdate(place);
                }
            }
        }

        /// <summary>
        /// targets is iterated directly, so it must not be null here. The match is by reference, so
        /// a place is lit only when that exact object is in the list.
        /// </summary>
        public virtual void OnObjectCommandTileDragMove(TileData tile, double tileWidth, double tileHeight, List<DragTarget> targets)
        {
            foreach (PlaceData place in Game.ViewModel.Places)
            {
                bool isInList = false;
                foreach (var target in targets)
                {
                    if (target.Object == place)
                    {
                        isInList = true;
                        break;
                    }
                }
                // Events are sent only when the state changes, so a place that is already lit or
                // already dark causes no update.
                if (isInList && place.IsHighlighted == false)
                {
                    place.IsHighlighted = true;
                    Game.InvokeObjectEventUpdate(place);
                }
                if (!isInList && place.IsHighlighted)
                {
                    place.IsHighlighted = false;
                    Game.InvokeObjectEventUpdate(place);
                }
            }
        }
    }
}
