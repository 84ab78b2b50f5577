/*
 * Carousel form of the news game, built around three objects shared between behaviours: the feed
 * collection from the base, a carousel position made anew on each InitializeBehaviours call, and a
 * slide-show tracker made once in the constructor with this game passed in. The panel, tap gesture
 * and slide-show engine all receive the same position instance, while the tap gesture, toggle tool
 * and engine share the tracker.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.News
{
    internal class CarouselNewsGame : NewsGame
    {
        readonly SlideShowTracker slideShowTracker;

        public CarouselNewsGame()
        {
            slideShowTracker = new SlideShowTracker(this);
        }

        public override int ListRanking
        {
            get { return 2; }
        }

        public override int InternalGameId
        {
            get { return 2; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            var carouselPosition = new CarouselPosition();

            AddBehaviour(new CarouselObjectPanelBehaviour(feedCollection, carouselPosition));
            AddBehaviour(new TapFeedCarouselGestureInputBehaviour(feedCollection, carouselPosition, slideShowTracker));
            AddBehaviour(new ToggleSlideShowToolBehaviour(slideShowTracker));
            AddBehaviour(new SlideShowEngineBehaviour(feedCollection, carouselPosition, slideShowTracker));
        }
    }
}
