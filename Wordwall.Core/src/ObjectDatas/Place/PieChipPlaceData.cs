namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place at one position of its panel.
	/// </summary>
	public class PieChipPlaceData : PlaceData
	{
		public PieChipPlaceData(int index)
		{
			Position = index;
		}

		public int Position { get; private set; }
	}
}
