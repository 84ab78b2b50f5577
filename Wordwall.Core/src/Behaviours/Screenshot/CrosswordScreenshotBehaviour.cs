/*
 * Before a screenshot, calls Game.RevealAnswers so the capture follows that call.
 */
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Behaviours.Screenshot
{
    class CrosswordScreenshotBehaviour : SilentBehaviour, IScreenshotBehaviour
    {
        public void PrepareForScreenshot()
        {
            Game.RevealAnswers();
        }
    }
}
