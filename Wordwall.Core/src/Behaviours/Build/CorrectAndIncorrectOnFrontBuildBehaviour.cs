/*
 * Sets the correct-and-incorrect glyph and the bottom text "0|0" on every tile in the view model.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class CorrectAndIncorrectOnFrontBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        #region IBuildBehaviour Members
        /// <summary>
        /// Asks the theme for tile glyph and tile bottom text, the two slots that Build fills.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new MILATOR.Wordwall.Core.View.ThemeCapabilities { TileGlyph = true, TileBottomText = true };
        }
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                tile.PrimaryGlyph = GlyphEnum.CorrectAndIncorrect;
                tile.PrimaryBottomText = "0|0";
            }
        }
        #endregion
    }
}
