/*
 * Sentence maker panel contract with one set-only flag, SpaceOutWordsInitially.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface ISentenceMakerObjectPanel : IObjectPanel
    {
        bool SpaceOutWordsInitially { set; }
    }
}
