/*
 * Describes webgame tile rendering as single-sided, with no distinct other side. It requires the
 * webgame fore, back and label theme capabilities.
 */
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render
{
    internal class SingleSidedTileWithLabelsRenderBehaviour : SilentBehaviour, IRenderBehaviour, IRenderSettings
    {
        public bool IsDoubleSided
        {
            get { return false; }
        }

        public bool IsOtherSideUnique
        {
            get { return false; }
        }

        /// <summary>
        /// All three capabilities are required together: fore, back and label.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { WebgameFore = true, WebgameBack = true, WebgameLabel = true };
        }
    }
}
