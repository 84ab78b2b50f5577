/*
 * Contract for tile data that carries a settable integer Position.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface IPositionTileData
    {
        int Position { get; set; }
    }
}
