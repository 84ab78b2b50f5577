namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// The gap of a missing word to sort, or (unsorted) the place of the words not yet placed.
	/// </summary>
	public class MissingWordSortPlaceData : PlaceData
	{
		public MissingWordSortPlaceData(bool isUnsorted, int markupIndex, int allIndex, bool isSpace)
		{
			IsUnsorted = isUnsorted;
			WordIndex = markupIndex;
			PositionWithinSentence = allIndex;
			IsOnNewLine = isSpace;
		}

		public bool IsUnsorted { get; private set; }

		public int WordIndex { get; private set; }

		public int PositionWithinSentence { get; private set; }

		public bool IsOnNewLine { get; private set; }
	}
}
