/*
 * A menu tool that toggles slide-show mode on the shared SlideShowTracker; it is always visible
 * and always enabled.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    class ToggleSlideShowToolBehaviour : ToolBehaviour
    {
        private readonly SlideShowTracker tracker;

        public ToggleSlideShowToolBehaviour(SlideShowTracker tracker)
        {
            this.tracker = tracker;
        }

        public override MenuCommand MenuCommand
        {
            get
            {
                // The command is rebuilt on every read, so its title follows the tracker: while
                // the slide show is on, the menu offers the turn-off text, and vice versa.
                var title = tracker.IsSlideShow ? Resources.GameNewsSlideshowOff : Resources.GameNewsSlideshowOn;
                return new MenuCommand(this, title, AlwaysVisible, IsMenuEnabled);
            }
        }

        public override void Run()
        {
            tracker.Toggle();
        }

        private bool IsMenuEnabled()
        {
            return true;
        }
    }
}
