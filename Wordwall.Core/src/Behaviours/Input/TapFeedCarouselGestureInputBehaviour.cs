/*
 * Handles gestures on a carousel of feed item tiles, keyed by a shared position offset. A flick on
 * the tile at the current offset flips that tile. A flick on any other tile scrolls the carousel
 * one step, left or right within the item range. A tap on a tile away from the current offset
 * jumps the carousel straight to it. Every move re-arranges the panel with animation and turns off
 * the slideshow.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    using Wordwall.Core.Behaviours.Helpers;
    using Wordwall.Core.Behaviours.SharedObjects;
    using Wordwall.Core.Behaviours.SharedObjects.Feed;

    using Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using Wordwall.Core.ObjectDatas.Tile.Interfaces;
    using Wordwall.Core.Sound;
    using ObjectDatas;
    using ObjectDatas.Tile;
    using View;
    using Resources = Wordwall.Localization.Resources;

    internal class TapFeedCarouselGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        /// <summary>
        /// Shared with other carousel behaviours; this class changes Offset in place rather than
        /// replacing the object.
        /// </summary>
        readonly CarouselPosition carouselPosition;
        readonly FeedItemCollection feedItems;
        readonly SlideShowTracker slideShowTracker;

        public TapFeedCarouselGestureInputBehaviour(FeedItemCollection feedItems, CarouselPosition carouselPosition, SlideShowTracker slideShowTracker)
        {
            this.carouselPosition = carouselPosition;
            this.feedItems = feedItems;
            this.slideShowTracker = slideShowTracker;
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        #region IGestureInputBehaviour Members

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData)
            {
                var tilePosition = obj as IPositionTileData;
                // Only the tile sitting at the current offset responds to a flick by flipping.
                // Flicks on side tiles scroll the carousel instead.
                if (carouselPosition.Offset == tilePosition.Position)
                {
                    Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);

                    obj.AsTile.FaceShown = obj.AsTile.FaceShown == FaceEnum.Front ? FaceEnum.Back : FaceEnum.Front;

                    Game.InvokeObjectEventAdornerRemove(obj);
                    Game.InvokeObjectEventUpdate(obj.AsTile);
                }
                else
                {
                    if (gesture.Type == GestureEnum.LeftFlick)
                    {
                        // Example with 4 feed items: offset 3 is the last, so a further left flick
                        // does nothing. A right flick at offset 0 is also ignored.
                        if (carouselPosition.Offset < feedItems.Count - 1)
                        {
                            carouselPosition.Offset++;
                            Game.InvokePanelEventArrange(AnimationEnum.Animated);
                            // A manual move turns off the slideshow, so later advancing is left to
                            // the user.
                            slideShowTracker.IsSlideShow = false;
                        }
                    }

                    if (gesture.Type == GestureEnum.RightFlick)
                    {
                        if (carouselPosition.Offset > 0)
                        {
                            carouselPosition.Offset--;
                            Game.InvokePanelEventArrange(AnimationEnum.Animated);
                            slideShowTracker.IsSlideShow = false;
                        }
                    }
                }
            }
            if (gesture.Type == GestureEnum.Tap)
            {
                var tilePosition = obj as IPositionTileData;
                // The `as` cast makes taps on empty space or non-positional objects do nothing. A
                // tap on the tile already at the offset also changes nothing.
                if (tilePosition != null && carouselPosition.Offset != tilePosition.Position)
                {
                    carouselPosition.Offset = tilePosition.Position;
                    Game.InvokePanelEventArrange(AnimationEnum.Animated);
                    slideShowTracker.IsSlideShow = false;
                }
            }
        }

        public string Instruction
        {
            get { return Resources.ControlTapSideToMoveCarousel; }
        }
        #endregion
    }
}
