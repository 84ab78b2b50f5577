/*
 * Exposes a read-only partner tile and settable spoke data for tile data joined by spokes.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface ISpokedTileData
    {
        TileData SpokePartner { get; }
        SpokeData SpokeData { get; set; }
    }
}
