/*
 * Holds one bar of a chart whose numbers live in a shared GraphData. The bar keeps only its
 * category, reads and changes its value through GraphData using that key, and reports the
 * graph-wide maximum.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Bar
{
	using MILATOR.Wordwall.Core.ObjectDatas.Graph;
	using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

	public class BarData : ObjectData, IScorableObjectData, ICategorisableObjectData
	{
		private readonly GraphData graphData;
		
		/// <summary>
		/// The category also becomes the palette index, so category 2 gets PaletteIndex 2; total is
		/// the GraphData shared with the other bars.
		/// </summary>
		public BarData(int category, GraphData total)
		{
			this.Category = category;
			this.PaletteIndex = category;
			this.graphData = total;
		}

		public override ObjectStyleEnum Style
		{
			get
			{
				return ObjectStyleEnum.Bar;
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

		public double Max
		{
			get
			{
				return this.graphData.GetMax();
			}
		}

		public int PaletteIndex
		{
			get;
			private set;
		}

		public void IncrementValue()
		{
			this.graphData.IncrementValue(this.Category);
		}

		public void DecrementValue()
		{
			this.graphData.DecrementValue(this.Category);
		}

		public void SetValue(int value)
		{
			this.graphData.SetValue(this.Category, value);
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
