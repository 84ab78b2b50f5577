/*
 * Marks every tile in the view model with the Correct glyph as its primary glyph, and asks the
 * theme for the glyph support needed to show it.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class CorrectOnFrontBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new MILATOR.Wordwall.Core.View.ThemeCapabilities { TileGlyph = true };
        }
        /// <summary>
        /// pageIndex and themeCapabilities are not read; every tile is set the same way.
        /// </summary>
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                tile.PrimaryGlyph = GlyphEnum.Correct;
            }
        }
        #endregion
    }
}
