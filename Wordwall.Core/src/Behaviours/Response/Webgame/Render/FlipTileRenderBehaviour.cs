/*
 * Reports tiles as double-sided with a unique other side, and asks the theme for both webgame
 * background and foreground capabilities.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render
{
    internal class FlipTileRenderBehaviour : SilentBehaviour, IRenderBehaviour
    {
        public bool IsDoubleSided { get { return true; } }

        public bool IsOtherSideUnique { get { return true; } }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities
            {
                WebgameBack = true,
                WebgameFore = true
            };
        }
    }
}
