/*
 * Runs a slideshow over the feed items by moving a shared carousel offset on each ThreadManager
 * tick. A tick does nothing unless the tracker reports slideshow mode. Otherwise it advances the
 * offset by one and requests an animated arrange, and after the last item it rewinds to the first.
 */
using System;
using System.Threading;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    class SlideShowEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        private ThreadManager tm;
        private readonly CarouselPosition carouselPosition;
        private readonly FeedItemCollection feedItems;
        private readonly SlideShowTracker slideShowTracker;
        public SlideShowEngineBehaviour(FeedItemCollection feedItems, CarouselPosition carouselPosition, SlideShowTracker slideShowTracker)
        {
            this.carouselPosition = carouselPosition;
            this.slideShowTracker = slideShowTracker;
            this.feedItems = feedItems;
        }
        #region IEngineBehaviour Members
        public void StartEngine()
        {
            tm = new ThreadManager(3000, Int32.MaxValue, MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Page);
            tm.Execute += (s, e) =>
            {
                TryMoveCarousel();
            };
            tm.Start();
        }
        public void StopEngine()
        {
            if (tm != null)
            {
                tm.Stop();
                tm = null;
            }
        }

        /// <summary>
        /// Example with 3 items: successive ticks take the offset from 0 to 1 to 2. The next tick
        /// steps it from 2 to 1 to 0 within that single tick, arranging after each step. With no
        /// items, Count - 1 is -1, so the rewind branch runs and does nothing at offset 0.
        /// </summary>
        private void TryMoveCarousel()
        {
            if (!slideShowTracker.IsSlideShow) return;
            if (carouselPosition.Offset < (feedItems.Count - 1))
            {
                carouselPosition.Offset += 1;
                Game.InvokePanelEventArrange(MILATOR.Wordwall.Core.View.AnimationEnum.Animated);
            }
            else
            {
                while (carouselPosition.Offset > 0)
                {
                    carouselPosition.Offset -= 1;
                    Game.InvokePanelEventArrange(MILATOR.Wordwall.Core.View.AnimationEnum.Animated);
                    // The 200 ms pause spaces out the rewind steps.
                    Thread.Sleep(200);
                }
            }
        }

        public EngineStartEnum StartingCondition
        {
            get { return EngineStartEnum.Immediately; }
        }
        #endregion
    }
}
