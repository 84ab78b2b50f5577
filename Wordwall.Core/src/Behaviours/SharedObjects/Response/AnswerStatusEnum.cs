/*
 * Answer states: ready, correct, incorrect, or taken.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
	internal enum AnswerStatusEnum
	{
		Ready,
		Correct,
		Incorrect,
		Taken
	}
}
