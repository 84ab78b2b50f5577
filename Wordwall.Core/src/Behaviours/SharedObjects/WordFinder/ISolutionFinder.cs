/*
 * Takes a list of letters through Initialize and returns words from GetWords.
 */
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
	internal interface ISolutionFinder
	{
		void Initialize (List<char> letters);
		List<string> GetWords();
	}
}
