/*
 * Three reveal styles: by letter, by word, or word then hidden again.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    internal enum CrosswordRevealEnum
    {
        RevealByLetter = 0,
        RevealWordThenHideAgain = 1,
        RevealByWord = 2,
    }
}
