/*
 * Write-only conveyor panel settings: the direction axis, a tile spacing ratio and whether the
 * conveyor wraps.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;

namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IConveyorObjectPanel : IObjectPanel
    {
        AxisEnum Direction { set; }
        double TileSpacingRatio { set; }
        bool IsWrapped { set; }
    }
}
