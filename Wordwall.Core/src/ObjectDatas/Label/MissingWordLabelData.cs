namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A word of the text between the gaps of a missing word activity.
	/// </summary>
	public class MissingWordLabelData : LabelData
	{
		public MissingWordLabelData(string text, int wordIndex, bool prefixedBySeparator)
		{
			Text = text;
			PositionWithinSentence = wordIndex;
			IsOnNewLine = prefixedBySeparator;
		}

		public int PositionWithinSentence { get; private set; }

		public bool IsOnNewLine { get; private set; }
	}
}
