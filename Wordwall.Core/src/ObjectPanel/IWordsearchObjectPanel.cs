/*
 * Wordsearch panel contract with grid rows and columns plus flags for a word clue area and a
 * removed word area.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IWordsearchObjectPanel : IObjectPanel
    {
        int Rows { get; set; }
        int Columns { get; set; }
        bool HasAreaForWordClues { get; set; }
        bool HasAreaForRemovedWords { get; set; }
    }
}
