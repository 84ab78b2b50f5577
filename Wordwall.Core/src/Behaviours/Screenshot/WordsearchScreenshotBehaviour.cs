/*
 * Before a screenshot, calls Game.RevealAnswers so the capture follows that call.
 */
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;

namespace MILATOR.Wordwall.Core.Behaviours.Screenshot
{
    class WordsearchScreenshotBehaviour : SilentBehaviour, IScreenshotBehaviour
    {
        public void PrepareForScreenshot()
        {
            Game.RevealAnswers();
        }
    }
}
