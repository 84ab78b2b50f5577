/*
 * Requests a paletted theme with a neutral colour. On Build it sets PaletteIndex to -1 on every
 * tile already in Game.ViewModel.Tiles. It adds no tiles, and GetOptions returns null instead of
 * an empty sequence.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    public class ColourTilesBuildBehaviour : IBuildBehaviour
    {
        public WordwallGame Game { private get; set; }
        
        public ThemeCapabilities GetThemeRequirements()
        {return new ThemeCapabilities { Paletted = true , HasNeutralColour = true};}
        
        public IEnumerable<GameOption> GetOptions()
        {return null;}

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // Only tiles present when Build runs are changed, so this must run after the tiles
            // have been added.
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                tile.PaletteIndex = -1;
            }
        }
    }
}
