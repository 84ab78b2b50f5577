namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A category column; index 0 holds the tiles not yet sorted.
	/// </summary>
	public class CategorizePlaceData : PlaceData
	{
		public CategorizePlaceData(int categoryIndex)
		{
			CategoryIndex = categoryIndex;
		}

		public int CategoryIndex { get; private set; }
	}
}
