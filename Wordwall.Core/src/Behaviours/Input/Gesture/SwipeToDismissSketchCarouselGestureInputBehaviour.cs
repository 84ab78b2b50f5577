/*
 * Advances a carousel when the tile at the current offset is flicked left. Every tile at or before
 * the offset is turned to its back face. Then either the game times out at the last position, or
 * the offset moves on, the panel re-arranges and the timer restarts. CarouselPosition is held by
 * reference, so any holder of the same instance sees the new offset.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class SwipeToDismissSketchCarouselGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly CarouselPosition carouselPosition;
        public SwipeToDismissSketchCarouselGestureInputBehaviour(CarouselPosition carouselPosition)
        {
            this.carouselPosition = carouselPosition;
        }
        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            IPositionTileData positionTileData = obj as IPositionTileData;
            if (positionTileData != null &&
                gesture.Type == GestureEnum.LeftFlick &&
                this.carouselPosition.Offset == positionTileData.Position)
            {
                foreach (TileData tileData in Game.ViewModel.Tiles)
                {
                    // The cast expects every tile in the list to implement IPositionTileData; with
                    // Offset 2, tiles at positions 0, 1 and 2 are turned to Back.
                    if (((IPositionTileData)tileData).Position <= this.carouselPosition.Offset)
                    {
                        tileData.FaceShown = FaceEnum.Back;
                        Game.InvokeObjectEventUpdate(tileData);
                    }
                }
                // Flicking the tile at Maximum ends the round instead of moving past the end: with
                // Maximum 4, flicks at offsets 0 to 3 advance and a flick at 4 times out.
                if (this.carouselPosition.Offset == this.carouselPosition.Maximum)
                {
                    Game.OnGameTimeout();
                }
                else
                {
                    this.carouselPosition.Offset += 1;
                    Game.InvokePanelEventArrange(AnimationEnum.Animated);
                    Game.RestartTimer();
                }
            }
        }
        public string Instruction
        {
            get
            {
                return Resources.ControlSwipeToMoveCarousel;
            }
        }
    }
}
