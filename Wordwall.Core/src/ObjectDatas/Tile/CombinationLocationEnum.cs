/*
 * Two combination locations, where InTheDeck is 0 and DealPlace is 1.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public enum CombinationLocationEnum
    {
        InTheDeck,
        DealPlace,
    }
}
