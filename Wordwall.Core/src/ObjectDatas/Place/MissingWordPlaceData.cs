namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// The gap of a missing word in the text.
	/// </summary>
	public class MissingWordPlaceData : PlaceData
	{
		public MissingWordPlaceData(int missingWordIndex, int wordIndex, bool prefixedBySeparator)
		{
			PositionWithinSentence = wordIndex;
			IsOnNewLine = prefixedBySeparator;
		}

		public int PositionWithinSentence { get; private set; }

		public bool IsOnNewLine { get; private set; }
	}
}
