/*
 * Restart tool that clears every tile's palette choice. It is allowed only once at least one tile
 * has a colour chosen.
 */
using System.Linq;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    /// <summary>
    /// ro restart colour palette choices
    /// </summary>
    class ColourRestartToolBehaviour : RestartToolBehaviour
    {
        public override void Run()
        {
            this.Game.InvokeObjectEventSound(SoundEnum.GameRestart);
            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                // A value of -1 marks a tile with no palette choice. IsRestartAllowed checks for
                // this same value.
                tile.PaletteIndex = -1;
                Game.InvokeObjectEventUpdate(tile);
            }
            this.Game.InvokeObjectEventZoom((ObjectData)null);
        }

        public override bool IsRestartAllowed()
        {
            return Game.ViewModel.Tiles.Cast<TileData>().Any(tileData => tileData.PaletteIndex != -1);
        }
    }
}
