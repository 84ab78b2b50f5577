/*
 * Identifies an image resource only by an integer index and carries no image data: AspectRatio is
 * 0, every image getter returns null or an empty string, and CopyTo throws
 * InvalidOperationException. Clone copies just the index.
 */
using System.IO;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Wordwall.Toolbox.Maths;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    internal class ImageResourceIndex : IImageResource, IResource, IWp2ImageResource
    {
        public ImageResourceIndex(int index)
        {
            Index = index;
        }

        public int Index { get; set; }

        public double AspectRatio => 0;

        public Wp2Image GetWordpadImage(int maxWidth, int maxHeight, int maxPacketCount) => null;

        public string GetWebgameImage(int maxWidth, int maxHeight) => string.Empty;

        public object GetBitmapImage() => null;

        public IResource Clone() => new ImageResourceIndex(Index);

        public void CopyTo(Stream stream)
		{
			throw new System.InvalidOperationException();
		}
    }
}
