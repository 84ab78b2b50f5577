namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The heading of one group of a group list.
	/// </summary>
	public class GroupListLabelData : LabelData
	{
		public GroupListLabelData(int group, string text)
		{
			Group = group;
			Text = text;
		}

		public int Group { get; private set; }
	}
}
