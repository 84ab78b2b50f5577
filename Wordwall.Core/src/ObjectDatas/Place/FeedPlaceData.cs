namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place at one position of its panel.
	/// </summary>
	public class FeedPlaceData : PlaceData
	{
		public FeedPlaceData(int index)
		{
			Position = index;
		}

		public int Position { get; private set; }
	}
}
