/*
 * Hand side for tiles, where Undefined is 0, so an unset value reads as Undefined.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations
{
    public enum HandEnum
    {
        Undefined,
        Left,
        Right,
    }
}
