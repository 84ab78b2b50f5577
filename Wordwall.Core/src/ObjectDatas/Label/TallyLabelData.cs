namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The label of one row of a tally.
	/// </summary>
	public class TallyLabelData : LabelData
	{
		public TallyLabelData(string text)
		{
			Text = text;
		}
	}
}
