/*
 * Tile face selector, where Front is 0 and therefore the default.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations
{
    public enum FaceEnum
    {
        Front,
        Back,
    }
}
