namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// One statement of an opinion scale, at its position on the scale.
	/// </summary>
	public class OpinionLabelData : LabelData
	{
		public OpinionLabelData(int positionOnScale, string text)
		{
			PositionOnScale = positionOnScale;
			Text = text;
		}

		public int PositionOnScale { get; private set; }
	}
}
