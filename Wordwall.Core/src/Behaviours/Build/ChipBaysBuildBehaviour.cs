/*
 * Adds two chip bays to the view model when a page is built, one flagged as the left bay and one
 * as the right. The theme and page arguments are not used.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    internal class ChipBaysBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var drawerLeft = new ChipBayData {IsLeft = true};
            Game.ViewModel.ChipBays.Add(drawerLeft);

            var drawerRight = new ChipBayData {IsRight = true};
            Game.ViewModel.ChipBays.Add(drawerRight);
        }
    }
}
