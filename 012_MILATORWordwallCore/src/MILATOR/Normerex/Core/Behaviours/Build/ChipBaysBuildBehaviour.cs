using MILATOR.Normerex.Core.ObjectDatas;
using MILATOR.Normerex.Core.ObjectDatas.Place;
using MILATOR.Normerex.Core.View;
using MILATOR.Normerex.Toolbox.Data;

namespace MILATOR.Normerex.Core.Behaviours.Build
{
    /// <summary>
    /// Adds one chip bay on each side, left then right, whatever the page index.
    /// </summary>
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
