/*
 * Image resource that adds an aspect ratio and size-bounded image getters for Wordpad, webgame and
 * bitmap use.
 */
using MILATOR.Response.Wordpad.Interface.Image;

namespace MILATOR.Wordwall.Core.ContentDatas
{
	public interface IImageResource : IResource, IWp2ImageResource
	{
		double AspectRatio { get; }

		Wp2Image GetWordpadImage (int maxWidth, int maxHeight, int maxPacketCount);
		string GetWebgameImage (int maxWidth, int maxHeight);
		object GetBitmapImage();
	}
}
