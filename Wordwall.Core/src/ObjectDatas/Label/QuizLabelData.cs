/*
 * Derives from LabelData without adding or overriding any member.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	public class QuizLabelData : LabelData
	{
	}
}
