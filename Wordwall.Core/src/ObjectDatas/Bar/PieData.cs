namespace MILATOR.Wordwall.Core.ObjectDatas.Bar
{
	using MILATOR.Wordwall.Core.ObjectDatas.Graph;

	/// <summary>
	/// One slice of a pie chart. Its value and angles are read from the graph data shared by all
	/// slices, so they follow every change of the values.
	/// </summary>
	public class PieData : ObjectData, ICategorisableObjectData
	{
		private readonly GraphData graphData;

		public PieData(int category, GraphData graphData)
		{
			this.Category = category;
			// Colour follows the category index.
			this.PaletteIndex = category;
			this.graphData = graphData;
		}

		public override ObjectStyleEnum Style
		{
			get
			{
				return ObjectStyleEnum.Pie;
			}
		}

		public int Category
		{
			get;
			private set;
		}

		public int Value
		{
			get
			{
				return this.graphData.GetValue(this.Category);
			}
		}

		/// <summary>
		/// Degrees from the start of the pie to the start of this slice.
		/// </summary>
		public double PositionAngle
		{
			get
			{
				return this.graphData.GetPositionAngle(this.Category);
			}
		}

		/// <summary>
		/// Degrees this slice covers; 0 while the total is 0.
		/// </summary>
		public double SweepAngle
		{
			get
			{
				int total = this.graphData.GetTotal();
				return total == 0 ? 0.0 : 360.0 * this.Value / total;
			}
		}

		public int PaletteIndex
		{
			get;
			private set;
		}

		public int CategoryIndex
		{
			get { return Category; }
		}

		public bool IsCategoryObject
		{
			get { return true; }
		}
	}
}
