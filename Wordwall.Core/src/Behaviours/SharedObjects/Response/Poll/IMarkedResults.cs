/*
 * Per-player counts of correct and incorrect answers.
 */
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll
{
	internal interface IMarkedResults
	{
		int GetIncorrect (Player player);
		int GetCorrect (Player player);
	}
}
