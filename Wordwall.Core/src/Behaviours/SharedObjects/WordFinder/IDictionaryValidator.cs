/*
 * Answers whether a given word counts as valid for the dictionary.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
	public interface IDictionaryValidator
	{
		bool IsWordValid (string word);
	}
}
