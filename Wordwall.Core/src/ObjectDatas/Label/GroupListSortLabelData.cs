using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The heading of one group to sort into, or of the unsorted tiles.
	/// </summary>
	public class GroupListSortLabelData : LabelData, IIsUnsortedObjectData
	{
		/// <summary>
		/// The heading of the unsorted tiles.
		/// </summary>
		public GroupListSortLabelData(string text)
		{
			Text = text;
			Group = -1;
			IsUnsorted = true;
		}

		public GroupListSortLabelData(int group, string text)
		{
			Group = group;
			Text = text;
		}

		public int Group { get; private set; }

		public bool IsUnsorted { get; private set; }
	}
}
