namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The text of one item of a check list, at its position.
	/// </summary>
	public class CheckLabelData : LabelData
	{
		public CheckLabelData(int index, string text)
		{
			Position = index;
			Text = text;
		}

		public int Position { get; private set; }
	}
}
