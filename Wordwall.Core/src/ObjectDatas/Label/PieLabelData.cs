using MILATOR.Wordwall.Core.ObjectDatas.Graph;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A label of a pie chart: a title, or the label of one category (Category is -1 on titles).
	/// </summary>
	public class PieLabelData : LabelData, ICategorisableObjectData
	{
		public PieLabelData(string text, PieLabelTypeEnum labelType, int category)
		{
			Text = text;
			LabelType = labelType;
			Category = category;
		}

		public PieLabelData(string text, int category)
			: this(text, PieLabelTypeEnum.Category, category)
		{
		}

		public PieLabelTypeEnum LabelType { get; private set; }

		public int Category { get; private set; }

		public int CategoryIndex
		{
			get { return Category; }
		}

		public bool IsCategoryObject
		{
			get { return LabelType == PieLabelTypeEnum.Category; }
		}
	}
}
