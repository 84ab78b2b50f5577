/*
 * Source for word checks: a single word or the full dictionary.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
	internal enum BoggleDictionaryEnum
	{
		SingleWord,
		FullDictionary,
	}
}
