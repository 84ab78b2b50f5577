/*
 * Before a screenshot, sets every tile to show its front face and then refreshes all objects.
 */
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Behaviours.Screenshot
{
    class MatchingPairsScreenshotBehaviour : SilentBehaviour, IScreenshotBehaviour
    {
        public void PrepareForScreenshot()
        {
            Game.ViewModel.Tiles.ForEach(t =>
            {
                t.FaceShown = FaceEnum.Front;
            });
            // A single update-all after the loop, rather than one update per tile.
            Game.InvokeObjectEventUpdateAll();
        }
    }
}
