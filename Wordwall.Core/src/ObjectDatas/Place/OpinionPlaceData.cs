namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place on an opinion scale: a row (one per item) and a position on the scale.
	/// </summary>
	public class OpinionPlaceData : PlaceData
	{
		public OpinionPlaceData(int columnIndex, int scaleIndex)
		{
			Row = columnIndex;
			PositionOnScale = scaleIndex;
		}

		public int PositionOnScale { get; private set; }

		public int Row { get; private set; }
	}
}
