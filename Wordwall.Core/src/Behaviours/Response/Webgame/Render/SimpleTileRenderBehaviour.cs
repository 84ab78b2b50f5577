/*
 * Render behaviour for tiles that are double-sided but whose other side is not unique. It requires
 * a theme that offers both the WebgameBack and the WebgameFore capabilities.
 */
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render
{
    class SimpleTileRenderBehaviour : SilentBehaviour, IRenderBehaviour
    {
		public bool IsDoubleSided
		{
			get { return true; }
		}

		public bool IsOtherSideUnique
		{
			get { return false; }
		}

		public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities()
            {
                WebgameBack = true,
                WebgameFore = true
            };
        }
    }
}
