/*
 * Extends positional tile data with a settable hand side, Undefined, Left or Right.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface IDoublePositionTileData : IPositionTileData
    {
        HandEnum HandSide { get; set; }
    }
}
