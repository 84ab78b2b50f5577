/*
 * Tile shuffle modes, where Shuffle is 0 and therefore the default value.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations
{
    public enum ShuffleEnum
    {
        Shuffle,
        DontShuffle,
        DoubleAndShuffle,
    }
}
