namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// One word to find in a wordsearch.
	/// </summary>
	public class WordsearchLabelData : LabelData
	{
		public WordsearchLabelData(int wordIndex, string text)
		{
			WordIndex = wordIndex;
			Text = text;
		}

		public int WordIndex { get; private set; }
	}
}
