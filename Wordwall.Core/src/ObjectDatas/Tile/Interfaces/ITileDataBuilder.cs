/*
 * Builder contract whose single Create method produces a TileData instance.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface ITileDataBuilder
    {
        TileData Create();
    }
}
