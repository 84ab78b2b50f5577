namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place at one position of its panel.
	/// </summary>
	public class CheckPlaceData : PlaceData
	{
		public CheckPlaceData(int index)
		{
			Position = index;
		}

		public int Position { get; private set; }
	}
}
