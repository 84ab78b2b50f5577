namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A label shown at one position of its panel.
	/// </summary>
	public class PositionLabelData : LabelData
	{
		public PositionLabelData(int position, string text)
		{
			Position = position;
			Text = text;
		}

		public int Position { get; private set; }
	}
}
