namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A heading or a clue of a crossword, in the order they are listed (SortIndex). Clues carry the number of their word.
	/// </summary>
	public class CrosswordLabelData : LabelData
	{
		public CrosswordLabelData(int sortIndex, CrosswordLabelEnum type, string text)
		{
			SortIndex = sortIndex;
			Type = type;
			Text = text;
		}

		public CrosswordLabelData(int sortIndex, CrosswordLabelEnum type, string text, int number)
			: this(sortIndex, type, text)
		{
			Number = number;
		}

		public int SortIndex { get; private set; }

		public CrosswordLabelEnum Type { get; private set; }

		public int? Number { get; private set; }
	}
}
