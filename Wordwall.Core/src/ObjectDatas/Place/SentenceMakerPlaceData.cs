namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place of the sentence maker, one per tile.
	/// </summary>
	public class SentenceMakerPlaceData : PlaceData
	{
		public SentenceMakerPlaceData(int tileIndex)
		{
			Y = tileIndex;
		}

		/// <summary>
		/// The row of the sentence the place stands on.
		/// </summary>
		public int Y { get; private set; }
	}
}
