namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// The heading of a feed page.
	/// </summary>
	public class FeedLabelData : LabelData
	{
		public FeedLabelData(string text)
		{
			Text = text;
		}
	}
}
