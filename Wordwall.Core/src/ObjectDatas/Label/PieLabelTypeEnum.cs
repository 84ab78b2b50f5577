/*
 * Pie chart label roles: title, category, no data, or poll letter.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	public enum PieLabelTypeEnum
	{
		MainTitle,
		Category,
		NoData,
		PollLetter,
	}
}
