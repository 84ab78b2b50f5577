/*
 * Returns the list of letter positions forming a path for a word.
 */
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
	internal interface IPathFinder
	{
		List<LetterPosition> GetPath (string word);
	}
}
