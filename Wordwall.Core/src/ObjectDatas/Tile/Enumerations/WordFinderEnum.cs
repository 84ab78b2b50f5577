/*
 * Word finder tile kinds, where LetterTile is 0 and Solution is 1.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations
{
    public enum WordFinderEnum
    {
        LetterTile,
        Solution,
    }
}
