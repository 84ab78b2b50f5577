/*
 * Describes a feed image by URL and pixel size only. The conversion methods return null or an
 * empty string, and CopyTo writes nothing.
 */
using System.IO;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Response.Wordpad.Interface.Image;

namespace MILATOR.Wordwall.Core.Games
{
	public class FeedImage : IImageResource, IResource, IWp2ImageResource
	{
		public string Url { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public double AspectRatio
		{
			get
            {
                // Floating-point division, so 800 by 600 gives about 1.333, and a zero Height
                // gives infinity or NaN instead of an exception.
                return (double)Width / Height;
            }
		}

        public FeedImage(string url, int width, int height)
        {
			Url = url;
			Width = width;
			Height = height;
        }

        public Wp2Image GetWordpadImage(int maxWidth, int maxHeight, int maxPacketCount)
        {
            return null;
        }

        public string GetWebgameImage(int maxWidth, int maxHeight)
        {
            return string.Empty;
        }

        public object GetBitmapImage()
        {
            return null;
        }

        public int Index { get; set; }

        public void CopyTo(Stream stream)
        {
        }

		public IResource Clone()
		{
			// Index is not copied.
			return new FeedImage(Url, Width, Height);
		}
	}
}
