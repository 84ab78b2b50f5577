/*
 * Holds the slideshow on/off flag and announces each real change as a temporary progress message
 * through the game.
 */
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects
{
    internal class SlideShowTracker
    {
        private WordwallGame game;
        private bool isSlideShow;

        public SlideShowTracker(WordwallGame game)
        {
            this.game = game;
        }

        public void Toggle()
        {
            IsSlideShow = !isSlideShow;
        }

        public bool IsSlideShow
        {
            get { return isSlideShow; }
            set 
            {
                // Assigning the current value does nothing, so no message is repeated. Toggle goes
                // through this setter, so it also produces the announcement.
                if (value != isSlideShow)
                {
                    isSlideShow = value;
                    if (value)
                    {
                        game.InvokeGameEventDisplayProgress("Slideshow on", DisplayProgressEnum.HighPriorityTemporary);
                    }
                    else
                    {
                        game.InvokeGameEventDisplayProgress("Slideshow off", DisplayProgressEnum.HighPriorityTemporary);
                    }
                }
            }
        }
    }
}
