/*
 * Reveal options for wordsearch words, where RevealInPlace is 0 and therefore the default.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public enum WordsearchRevealEnum
    {
        RevealInPlace,
        MoveOffToTheSide,
    }
}
