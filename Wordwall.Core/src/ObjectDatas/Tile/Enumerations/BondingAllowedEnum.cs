/*
 * Two-state tile bonding switch, with NoBonding as 0 and so the default.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations
{
    public enum BondingAllowedEnum
    {
        NoBonding,
        BondingAllowed,
    }
}
