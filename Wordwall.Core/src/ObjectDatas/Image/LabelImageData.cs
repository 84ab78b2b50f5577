/*
 * An image object whose image comes from its constructor.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Image
{
	using MILATOR.Wordwall.Core.ContentDatas;

	public class LabelImageData : ImageData
	{
		public LabelImageData (IImageResource image)
		{
			this.Image = image;
		}
	}
}
