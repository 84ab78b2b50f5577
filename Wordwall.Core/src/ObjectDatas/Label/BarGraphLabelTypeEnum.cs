/*
 * Bar graph label roles, from main title to poll letter.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	public enum BarGraphLabelTypeEnum
	{
		MainTitle,
		CategoryTitle,
		FrequencyTitle,
		Category,
		PollLetter,
	}
}
