/*
 * Combination panel contract with a write-only deck count that callers can set but not read.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface ICombinationObjectPanel : IObjectPanel
    {
        int Decks { set; }
    }
}
