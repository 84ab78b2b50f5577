/*
 * Declares a behaviour that builds one page from theme capabilities and a page index.
 */
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    internal interface IBuildBehaviour : IBehaviour
    {
        void Build(ThemeCapabilities themeCapabilities, int pageIndex);
    }
}
