/*
 * A bar that also carries an image. Its value, category and palette index all come from BarData
 * and the shared GraphData.
 */
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.ObjectDatas.Graph
{
    public class PictogramData : BarData
    {
		public IImageResource Image
		{
			get;
			set;
		}

		public PictogramData(IImageResource image, int category, GraphData totalData)
			: base(category, totalData)
		{
			this.Image = image;
		}
	}
}
