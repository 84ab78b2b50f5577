/*
 * Label with a split value that can copy itself for another split.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces
{
	public interface ISplitLabelData
	{
		int Split { get; }

		LabelData GetSplitCopy (int split);
	}
}
