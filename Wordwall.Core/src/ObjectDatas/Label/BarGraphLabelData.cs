using MILATOR.Wordwall.Core.ObjectDatas.Graph;

namespace MILATOR.Wordwall.Core.ObjectDatas.Label
{
	/// <summary>
	/// A label of a bar graph: a title, or the label of one category (Category is -1 on titles).
	/// </summary>
	public class BarGraphLabelData : LabelData, ICategorisableObjectData
	{
		public BarGraphLabelData(string text, BarGraphLabelTypeEnum labelType)
			: this(text, labelType, -1)
		{
		}

		public BarGraphLabelData(string text, BarGraphLabelTypeEnum labelType, int category)
		{
			Text = text;
			LabelType = labelType;
			Category = category;
		}

		public BarGraphLabelData(string text, int category)
			: this(text, BarGraphLabelTypeEnum.Category, category)
		{
		}

		public BarGraphLabelTypeEnum LabelType { get; private set; }

		public int Category { get; private set; }

		public int CategoryIndex
		{
			get { return Category; }
		}

		public bool IsCategoryObject
		{
			get { return LabelType == BarGraphLabelTypeEnum.Category; }
		}
	}
}
