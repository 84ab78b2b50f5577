/*
 * Declares a behaviour with one method that prepares for a screenshot.
 */
namespace MILATOR.Wordwall.Core.Behaviours.CustomToolbar
{
    internal interface IScreenshotBehaviour : IBehaviour
    {
        void PrepareForScreenshot();
    }
}
