/*
 * Before a screenshot, calls Game.ZoomToObject with null for both arguments.
 */
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Screenshot
{
    class SpiderDiagramScreenshotBehaviour : SilentBehaviour, IScreenshotBehaviour
    {
        public void PrepareForScreenshot()
        {
            Game.ZoomToObject(null, null);
        }
    }
}
