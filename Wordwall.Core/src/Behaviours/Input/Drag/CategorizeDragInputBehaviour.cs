/*
 * Drag handling for categorize activities: dropping a tile on a category place assigns it to that
 * category and logs the choice. Drag start raises pickup sound, adorner removal and drag-starting
 * events and marks a tool as running. Drop first runs the inherited place-highlight handling,
 * clears the running flag, then checks the targets for category places and finally animates the
 * panel so tiles settle into their containers. The tile being dropped must be a
 * CategorizeTileData, or the cast fails.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
    class CategorizeDragInputBehaviour : PlaceHightlightDragInputBehaviour
    {
        readonly IMultichoiceSubmitInterface log;

        public CategorizeDragInputBehaviour(IMultichoiceSubmitInterface log)
        {
            this.log = log;
        }

        /// <summary>
        /// Returns the same tile, so the dragged object is the one that was picked up.
        /// </summary>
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
            Game.IsToolRunning = false;

            Game.InvokeObjectEventTileDragStopped(tile);

            CategorizeTileData categorizeTile = (CategorizeTileData)tile;

            Game.InvokeObjectEventSound(SoundEnum.TileDrop, tile);
            // Each categorize place among the targets is applied in turn, so with several the last
            // one sets ContainerIndex, and every one is logged.
            foreach (DragTarget target in targets)
            {
                if (target.Object is PlaceData)
                {
                    CategorizePlaceData catPlace = target.Object as CategorizePlaceData;

                    if (catPlace != null)
                    {
                        int cat = catPlace.CategoryIndex;
                        categorizeTile.ContainerIndex = cat;

                        Game.InvokeObjectEventBringToFront(categorizeTile);
                        categorizeTile.IsMoving = true;

                        // Submits the category index together with the tile's index.
                        log.SubmitMultichoice(null, cat, categorizeTile.Index);
                    }
                }
            }

            Game.InvokePanelEventArrange(AnimationEnum.Animated); // Animate tiles back into container
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { TileDraggable = true };
        }
    }
}
