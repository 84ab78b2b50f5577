namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place on an opinion scale for sorting, or the place of the unsorted tiles.
	/// </summary>
	public class OpinionSortPlaceData : PlaceData
	{
		/// <summary>
		/// The place holding the tiles not yet sorted.
		/// </summary>
		public OpinionSortPlaceData()
		{
			IsUnsorted = true;
		}

		public OpinionSortPlaceData(int columnIndex, int scaleIndex)
		{
			Row = columnIndex;
			PositionOnScale = scaleIndex;
		}

		public int PositionOnScale { get; private set; }

		public int Row { get; private set; }

		public bool IsUnsorted { get; private set; }
	}
}
