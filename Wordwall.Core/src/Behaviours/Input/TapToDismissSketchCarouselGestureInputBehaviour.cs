/*
 * Advances a carousel on a tap of any tile beyond the current offset. Tiles at or before the
 * offset are turned to their back face, then the offset grows by one, the panel re-arranges and
 * the timer restarts. CarouselPosition is held by reference, so the change is visible to other
 * holders of the same instance.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal class TapToDismissSketchCarouselGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        private readonly CarouselPosition carouselPosition;
        public TapToDismissSketchCarouselGestureInputBehaviour(CarouselPosition carouselPosition)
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
            if (gesture.Type == GestureEnum.Tap)
            {
                IPositionTileData positionTileData = obj as IPositionTileData;
                // Only tiles past the offset react: with Offset 2, tapping position 3 or 5
                // advances the offset to 3, while tapping positions 0 to 2 does nothing. There is
                // no Maximum check or timeout here.
                if (positionTileData != null && positionTileData.Position > this.carouselPosition.Offset)
                {
                    foreach (TileData tileData in Game.ViewModel.Tiles)
                    {
                        if (((IPositionTileData)tileData).Position <= this.carouselPosition.Offset)
                        {
                            tileData.FaceShown = FaceEnum.Back;
                            Game.InvokeObjectEventUpdate(tileData);
                        }
                    }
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
                return Resources.ControlTapSideToMoveCarousel;
            }
        }
    }
}
