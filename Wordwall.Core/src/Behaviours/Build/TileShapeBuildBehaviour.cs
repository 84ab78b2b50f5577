/*
 * Applies one fixed tile shape to every tile and tells the theme which shape support it needs.
 */
using System;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    class TileShapeBuildBehaviour : SilentBehaviour, IBuildBehaviour
    {
        private readonly TileShapeEnum shape;

        public TileShapeBuildBehaviour(TileShapeEnum shape)
        {
            this.shape = shape;
        }
        #region IBuildBehaviour Members
        /// <summary>
        /// Square maps to SquareTile and Letterbox maps to LetterboxTile. Any other shape throws
        /// NotSupportedException here, although Build itself assigns the shape without checking.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            ThemeCapabilities themeCapabilities = new ThemeCapabilities();
            switch (shape)
            {
                case TileShapeEnum.Square:
                    themeCapabilities.SquareTile = true;
                    break;
                case TileShapeEnum.Letterbox:
                    themeCapabilities.LetterboxTile = true;
                    break;
                default: throw new NotSupportedException();
            }
            return themeCapabilities;
        }
        public void Build(MILATOR.Wordwall.Core.View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // Each call resets every tile, including tiles that were given another shape earlier.
            foreach (var tile in Game.ViewModel.Tiles)
            {
                tile.Shape = shape;
            }
        }
        #endregion
    }
}
