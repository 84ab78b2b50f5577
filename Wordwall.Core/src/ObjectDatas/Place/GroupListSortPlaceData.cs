namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place in a group list for sorting, or the place of the unsorted tiles.
	/// </summary>
	public class GroupListSortPlaceData : PlaceData
	{
		/// <summary>
		/// The place holding the tiles not yet sorted.
		/// </summary>
		public GroupListSortPlaceData()
		{
			IsUnsorted = true;
		}

		public GroupListSortPlaceData(int groupIndex, int itemIndex)
		{
			Group = groupIndex;
			PositionWithinGroup = itemIndex;
		}

		public int Group { get; private set; }

		public int PositionWithinGroup { get; private set; }

		public bool IsUnsorted { get; private set; }
	}
}
