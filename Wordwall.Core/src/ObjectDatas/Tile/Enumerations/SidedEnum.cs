/*
 * Tile sidedness, Single or Double, where Single is 0 and therefore the default.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations
{
    public enum SidedEnum
    {
        Single,
        Double,
    }
}
