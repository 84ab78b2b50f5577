namespace MILATOR.Wordwall.Core.ObjectDatas.Image
{
	using MILATOR.Wordwall.Core.ContentDatas;

	/// <summary>
	/// The image behind a grid of tiles, uncovered as the tiles go.
	/// </summary>
	public class GridImageData : ImageData
	{
		public GridImageData(IImageResource image)
		{
			Image = image;
		}
	}
}
