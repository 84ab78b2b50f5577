/*
 * Contract for tile data with settable double-precision X and Y coordinates.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface IMoveableTileData
    {
        double X { get; set; }
        double Y { get; set; }
    }
}
