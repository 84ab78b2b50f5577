using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A word of the text between the gaps, or (unsorted) the heading of the words not yet placed.
	/// </summary>
	public class MissingWordSortLabelData : LabelData, IIsUnsortedObjectData
	{
		public MissingWordSortLabelData(bool isUnsorted, string text, int allIndex, bool isSpace)
		{
			IsUnsorted = isUnsorted;
			Text = text;
			PositionWithinSentence = allIndex;
			IsOnNewLine = isSpace;
		}

		public bool IsUnsorted { get; private set; }

		public int PositionWithinSentence { get; private set; }

		public bool IsOnNewLine { get; private set; }
	}
}
