/*
 * Checks pixel and palette data, wraps them in a Wp2Bitmap and a Wp2Palette, and estimates how
 * many packets they need.
 */
using System;

namespace MILATOR.Response.Wordpad.Interface.Image
{
	public class Wp2Image
	{
		private Wp2Bitmap Bitmap;
		private Wp2Palette Palette;
		private int packetEstimate;

		public int Width { get; private set; }
		public int Height { get; private set; }

		public Wp2Image(byte width, byte height, byte bpp, byte[] pixelData, byte[] paletteData)
		{
			if (pixelData == null || paletteData == null)
			{
				throw new ArgumentNullException("pixel and palette data cannot be null");
			}
			this.Width = width;
			this.Height = height;
			if (!Wp2Palette.IsPaletteLengthValid(paletteData, bpp))
			{
				throw new ArgumentException("palette data too long");
			}
			this.Bitmap = new Wp2Bitmap(width, height, bpp, pixelData, null, null);
			this.Palette = new Wp2Palette(paletteData);
			// Ceiling of (pixel bytes + palette bytes + 12) / 30, so 100 and 14 bytes give 155 /
			// 30 = 5.
			this.packetEstimate = (pixelData.Length + paletteData.Length + 12 + 29) / 30;
		}

		public Wp2Bitmap GetBitmap()
		{
			return this.Bitmap;
		}

		public Wp2Palette GetPalette()
		{
			return this.Palette;
		}

		public int PacketEstimate
		{
			get { return packetEstimate; }
		}
	}
}
