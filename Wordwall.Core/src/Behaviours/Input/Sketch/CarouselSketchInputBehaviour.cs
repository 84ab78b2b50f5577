/*
 * Controls sketching on a carousel of positioned tiles: only the tile at the carousel's current
 * offset can be drawn on or erased. When allowed, tapping a tile further along flips the tiles at
 * or before the front to their back face and advances the shared offset by one.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Conveyor;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Sketch
{
    internal class CarouselSketchInputBehaviour : SilentBehaviour, ISketchInputBehaviour
    {
        /// <summary>
        /// Shared offset object; changes made here are seen by every other holder of the same
        /// instance.
        /// </summary>
        private readonly CarouselPosition carouselPosition;
        private readonly bool allowClickOnSketchToForward;

        public CarouselSketchInputBehaviour(CarouselPosition carouselPosition, bool allowClickOnSketchToForward)
        {
            this.carouselPosition = carouselPosition;
            this.allowClickOnSketchToForward = allowClickOnSketchToForward;
        }

        public bool? OnObjectCommandSketchStart(ISketchObjectData tile, bool isErasing)
        {
            // Objects without a carousel position can never be sketched on.
            var carouselTile = tile as IPositionTileData;
            if (carouselTile == null)
            {
                return false;
            }

            // The front tile is the one whose position equals the offset; only it returns true,
            // and null is never returned.
            bool forwardClicked = (carouselTile.Position == carouselPosition.Offset);
            if (forwardClicked)
            {
                return true;
            }

            // Advances one step only: with offset 2 and a tap on position 4, tiles at positions up
            // to 2 turn to their back, the offset becomes 3, and the tapped tile is still not in
            // front.
            if (allowClickOnSketchToForward && (carouselTile.Position > carouselPosition.Offset))
            {
                // The tile is beyond the front of the carousel, therefore the carousel will be scrolled.
                foreach (TileData t in Game.ViewModel.Tiles)
                {
                    if (((IPositionTileData)t).Position <= carouselPosition.Offset)
                    {
                        t.FaceShown = FaceEnum.Back;
                        Game.InvokeObjectEventUpdate(t);
                    }
                }

                carouselPosition.Offset += 1;

                // The timer restarts and the panel animates into place; the method still returns
                // false, so the tap draws nothing.
                Game.RestartTimer();
                Game.InvokePanelEventArrange(AnimationEnum.Animated);
            }

            return false;
        }

        public bool OnObjectCommandSketchErase(ISketchObjectData tile, bool isErasing)
        {
            var carouselTile = tile as IPositionTileData;
            if (carouselTile == null)
            {
                return false;
            }

            // Erasing follows the same front-tile rule as drawing.
            bool forwardClicked = (carouselTile.Position == carouselPosition.Offset);
            return forwardClicked;
        }

        public void OnObjectCommandSketchFinish(ISketchObjectData tile, bool isErasing)
        {
        }

        public string Instruction
        {
            get { return Resources.ControlTouchToDraw; }
        }

        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public bool IsToolbarVisible
        {
            get { return false; }
        }
        /// <summary>
        /// The toolbar is hidden, so there are no sketch settings to take.
        /// </summary>
        public void OnGameCommandSketch(bool isEraserMode, int? widthIndex, int? colourIndex)
        {
        }
    }
}
