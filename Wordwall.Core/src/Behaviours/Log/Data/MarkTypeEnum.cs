/*
 * Mark scale: raw points, or a percentage of answered or total questions.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
	public enum MarkTypeEnum
	{
		RawPoints,
		PercentageOfQuestionsAnswered,
		PercentageOfTotalQuestions,
	}
}
