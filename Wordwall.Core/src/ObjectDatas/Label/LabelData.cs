namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A text label on a page.
	/// </summary>
	public class LabelData : ObjectData
	{
		public override ObjectStyleEnum Style
		{
			get
			{
				return ObjectStyleEnum.Label;
			}
		}

		public string Text { get; set; }
	}
}
