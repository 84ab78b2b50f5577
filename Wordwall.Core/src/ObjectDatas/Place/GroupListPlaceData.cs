namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place in a group list: the group (row) and the position within the group (column).
	/// </summary>
	public class GroupListPlaceData : PlaceData
	{
		public GroupListPlaceData(int row, int column)
		{
			Group = row;
			PositionWithinGroup = column;
		}

		public int Group { get; private set; }

		public int PositionWithinGroup { get; private set; }
	}
}
