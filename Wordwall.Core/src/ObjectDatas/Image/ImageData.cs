/*
 * Abstract base for image objects, fixing the style to Image and holding a settable image
 * resource.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Image
{
	using MILATOR.Wordwall.Core.ContentDatas;

	public abstract class ImageData : ObjectData
	{
		public
			override
			ObjectStyleEnum Style
		{
			get
			{
				return ObjectStyleEnum.Image;
			}
		}
		
		public IImageResource Image
		{
			get;
			set;
		}
	}
}
