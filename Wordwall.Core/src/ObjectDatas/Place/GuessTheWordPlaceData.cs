namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place at one position of its panel.
	/// </summary>
	public class GuessTheWordPlaceData : PlaceData
	{
		public GuessTheWordPlaceData(int tileIndex)
		{
			Position = tileIndex;
		}

		public int Position { get; private set; }
	}
}
