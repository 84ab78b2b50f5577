/*
 * Collects letters through Addletters and tests whether a string is valid.
 */
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder
{
	internal interface IKeystrokeValidator
	{
		void Addletters (IEnumerable<char> letterList);
		bool IsStringValid (string word);
	}
}
