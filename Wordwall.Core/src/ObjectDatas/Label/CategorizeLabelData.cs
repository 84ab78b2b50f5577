namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The heading of a category column; column 0 is the unsorted column.
	/// </summary>
	public class CategorizeLabelData : LabelData
	{
		public CategorizeLabelData(string text)
			: this(text, 0)
		{
		}

		public CategorizeLabelData(string text, int column)
		{
			Text = text;
			Column = column;
		}

		public int Column { get; private set; }
	}
}
