/*
 * Turns a WPF bitmap into a Wp2Image made of a 16-bit colour palette and run-length bytes, sized
 * to fit a box and, if asked, a packet budget. GetWp2Image converts the bitmap to Bgr32 and picks
 * a bits-per-pixel value with GetBestBpp when none is given. It then resizes and calls Generate
 * repeatedly, shrinking the bitmap until the estimated packet count fits. Generate counts colours
 * in 5-6-5 space, splits the non-dark ones into boxes along their widest channel, and averages
 * each box into a palette entry after a reserved black one. It then encodes the nearest palette
 * index of each pixel, column by column. Its buffers and results sit in static fields that each
 * call overwrites, so GetWp2Image copies them straight after the Generate call that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MILATOR.Response.Wordpad.Interface.Image
{
    public static class ImageHelper
    {
		/// <summary>
		/// Number of distinct 5-6-5 colour values, the length of the colourmap histogram.
		/// </summary>
		private const int colourSpaceSize = 1 << 16;
		/// <summary>
		/// Capacity of the box and palette arrays; at most 2^bpp boxes are used, 128 at bpp 7.
		/// </summary>
		private const int maxColours = 1 << 8;
		/// <summary>
		/// Used only by EstimatePacketCount: run-length bytes carry a 7-byte header and fit 55 to a
		/// packet, palette bytes 57.
		/// </summary>
		private const int rleHeadBytes = 7;
		private const int rleDataBytes = 55;
		private const int rlePaletteBytes = rleDataBytes + 2;

		private const byte bppMin = 1;
		private const byte bppMax = 7;

		/// <summary>
		/// Each shrink multiplies the square-root packet ratio by 0.83; a bpp is accepted below a
		/// mean squared error of 150; shrinking stops after 1000 attempts.
		/// </summary>
		private const double shrinkFactor = 0.83;
		private const int bppQualityLimit = 150;
		private const int maximumShrinks = 1000;

		/// <summary>
		/// Pixel count for each 16-bit colour, with red in bits 0-4, green in 5-10 and blue in
		/// 11-15.
		/// </summary>
		private static int[] colourmap;

		/// <summary>
		/// Channel ranges per box, parallel to colourbox; r, g and b hold max minus min, not a
		/// colour.
		/// </summary>
		private static RleColor[] colaxes;

		private static List<RleColor>[] colourbox;

		/// <summary>
		/// Palette channels on a 0-255 scale, used only for nearest-colour matching; index 0 is
		/// black.
		/// </summary>
		private static byte[] palette_r;

		private static byte[] palette_g;

		private static byte[] palette_b;

		/// <summary>
		/// Two bytes per entry, low then high, of blue&lt;&lt;11 | green&lt;&lt;5 | red; the black
		/// entry is not included.
		/// </summary>
		private static List<byte> palette_data;

		private static List<byte> rle_data;

		/// <summary>
		/// m gathers the per-channel minima and min gathers the maxima, and axis gets their
		/// differences, so members with r of 10 and 40 give axis.r 30. RleColor is a class, so the
		/// axis object is changed in place.
		/// </summary>
		private static void CalculateAxis(List<RleColor> box, ref RleColor axis)
		{
			RleColor m = new RleColor(255);
			RleColor min = new RleColor(0);
			foreach (var rleColor in box)
			{
				if (rleColor.r < m.r)
				{
					m.r = rleColor.r;
				}
				if (rleColor.g < m.g)
				{
					m.g = rleColor.g;
				}
				if (rleColor.b < m.b)
				{
					m.b = rleColor.b;
				}
				if (rleColor.r > min.r)
				{
					min.r = rleColor.r;
				}
				if (rleColor.g > min.g)
				{
					min.g = rleColor.g;
				}
				if (rleColor.b > min.b)
				{
					min.b = rleColor.b;
				}
			}
			axis.r = (byte)(min.r - m.r);
			axis.g = (byte)(min.g - m.g);
			axis.b = (byte)(min.b - m.b);
		}

		private static int difsq(int a, int b)
		{
			int d = a - b;
			return d * d;
		}

		/// <summary>
		/// Quantises source to at most 2^bpp colours and fills palette_data and rle_data. error
		/// gets the mean squared RGB distance per pixel. Every path shown returns true.
		/// </summary>
		private static bool Generate(BitmapSource source, int bpp, out int error, out int packetCount)
		{
			// One slot is kept for black, so the splits stop at 2^bpp - 1 boxes; bpp 3 gives 7
			// boxes plus black.
			int boxLimit = (1 << bpp) - 1;
			int boxCount = 1;
			if (colourmap == null)
			{
				colourmap = new int[colourSpaceSize];
			}
			for (var i = 0; i < colourSpaceSize; i++)
			{
				colourmap[i] = 0;
			}
			if (colaxes == null)
			{
				colaxes = new RleColor[maxColours];
				for (var i = 0; i < maxColours; i++)
				{
					colaxes[i] = new RleColor();
				}
			}
			if (colourbox == null)
			{
				colourbox = new List<RleColor>[maxColours];
				for (var i = 0; i < maxColours; i++)
				{
					colourbox[i] = new List<RleColor>();
				}
			}
			else
			{
				foreach (List<RleColor> list in colourbox)
				{
					list.Clear();
				}
			}
			byte[] pixels = GetPixels(source);
			for (int y = 0; y < source.PixelHeight; y++)
			{
				for (int x = 0; x < source.PixelWidth; x++)
				{
					int offset = (y * source.PixelWidth + x) * 4;
					byte red = pixels[offset + 2];
					byte green = pixels[offset + 1];
					byte blue = pixels[offset];
					int colour16 = RleColor.ConvertFromRgb(red, green, blue);
					colourmap[colour16]++;
				}
			}
			// Each used colour becomes an RleColor weighted by its pixel count, on a 0-63 scale.
			// Dark colours stay out of the boxes and are reached only by nearest-colour matching.
			for (int k = 0; k < colourSpaceSize; k++)
			{
				if (colourmap[k] != 0)
				{
					RleColor colour = new RleColor();
					colour.Convert16(k, colourmap[k]);
					if (!colour.IsDark)
					{
						colourbox[0].Add(colour);
					}
				}
			}
			// firstAxis is the same object as colaxes[0], so this fills in the range of the
			// starting box.
			RleColor firstAxis = colaxes[0];
			CalculateAxis(colourbox[0], ref firstAxis);
			// Each pass takes the widest channel range over all boxes; on a tie the earlier box
			// wins, in the order red, green, blue. The loop ends when every range is 0 or the box
			// limit is reached.
			do
			{
				byte largestRange = 0;
				byte axisIndex = 0;
				byte? splitBox = null;
				for (byte box = 0; box < boxCount; box++)
				{
					RleColor axis = colaxes[(int)box];
					if (axis.r > largestRange)
					{
						largestRange = axis.r;
						axisIndex = 0;
						splitBox = box;
					}
					if (axis.g > largestRange)
					{
						largestRange = axis.g;
						axisIndex = 1;
						splitBox = box;
					}
					if (axis.b > largestRange)
					{
						largestRange = axis.b;
						axisIndex = 2;
						splitBox = box;
					}
				}
				if (splitBox == null || boxCount >= boxLimit)
				{
					break;
				}
				// Members strictly above the channel mean move to the new box at boxCount. For
				// reds 10, 20 and 30 the mean is 20, so only 30 moves.
				if (colourbox[(int)splitBox.Value].Count != 0)
				{
					int mean = 0;
					foreach (RleColor member in colourbox[(int)splitBox.Value])
					{
						if (axisIndex == 0)
						{
							mean += member.r;
						}
						if (axisIndex == 1)
						{
							mean += member.g;
						}
						if (axisIndex == 2)
						{
							mean += member.b;
						}
					}
					mean /= colourbox[(int)splitBox.Value].Count;
					for (int n = 0; n < colourbox[(int)splitBox.Value].Count; n++)
					{
						RleColor candidate = colourbox[(int)splitBox.Value][n];
						if ((axisIndex == 0 && candidate.r > mean) || (axisIndex == 1 && candidate.g > mean) || (axisIndex == 2 && candidate.b > mean))
						{
							colourbox[boxCount].Add(candidate);
							colourbox[(int)splitBox.Value].RemoveAt(n);
							// RemoveAt shifts the later members down, so n steps back to check the
							// member now at that index.
							n--;
						}
					}
				}
				CalculateAxis(colourbox[(int)splitBox.Value], ref colaxes[(int)splitBox.Value]);
				CalculateAxis(colourbox[boxCount], ref colaxes[boxCount]);
				boxCount++;
			}
			while (boxCount < boxLimit);
			// Box 0's colours move to the next free box and box 0 becomes a single black colour,
			// so palette index 0 is always black.
			colourbox[boxCount].InsertRange(0, colourbox[0]);
			colourbox[0].Clear();
			colourbox[0].Add(new RleColor(0));
			boxCount++;
			if (palette_g == null)
			{
				palette_g = new byte[maxColours];
			}
			if (palette_b == null)
			{
				palette_b = new byte[maxColours];
			}
			if (palette_r == null)
			{
				palette_r = new byte[maxColours];
			}
			if (palette_data == null)
			{
				palette_data = new List<byte>();
			}
			else
			{
				palette_data.Clear();
			}
			int paletteCount = 0;
			for (int i = 0; i < boxCount; i++)
			{
				int avgRed = 0;
				int avgGreen = 0;
				int avgBlue = 0;
				int totalWeight = 0;
				int count = colourbox[i].Count;
				if (count != 0)
				{
					// Black goes only into the matching arrays, so palette_data holds paletteCount
					// - 1 entries. That stays within the 2^(bpp+1) bytes that IsPaletteLengthValid
					// allows.
					if (i == 0)
					{
						palette_g[paletteCount] = 0;
						palette_b[paletteCount] = 0;
						palette_r[paletteCount] = 0;
					}
					else
					{
						for (int j = 0; j < count; j++)
						{
							RleColor member = colourbox[i][j];
							avgRed += member.r * member.w;
							avgGreen += member.g * member.w;
							avgBlue += member.b * member.w;
							totalWeight += member.w;
						}
						avgRed /= totalWeight;
						avgGreen /= totalWeight;
						avgBlue /= totalWeight;
						// Shifting left by 2 lifts the 0-63 averages to the 0-255 scale of the
						// pixels, so 62 becomes 248.
						palette_g[paletteCount] = (byte)(avgGreen << 2);
						palette_b[paletteCount] = (byte)(avgBlue << 2);
						palette_r[paletteCount] = (byte)(avgRed << 2);
						// Red and blue go back to 5 bits; green keeps 6. Averages of (62, 32, 0)
						// give 31 | 32<<5 = 1055, stored as 31 then 4.
						avgRed >>= 1;
						avgBlue >>= 1;
						int rgb16 = avgBlue;
						rgb16 <<= 6;
						rgb16 += avgGreen;
						rgb16 <<= 5;
						rgb16 += avgRed;
						byte high = (byte)(rgb16 >> 8 & 255);
						byte low = (byte)(rgb16 & 255);
						palette_data.Add(low);
						palette_data.Add(high);
					}
					paletteCount++;
				}
			}
			// Each run byte is (runLength - 1) << bpp | index, which leaves 8 - bpp bits for the
			// length. At bpp 3 a run holds up to 32 pixels, and 5 pixels of index 2 give 4<<3 | 2
			// = 34.
			int shift = 8 - bpp;
			int runColour = -1;
			int runLength = 0;
			int maxRunLength = 1 << shift;
			// 3 × 65536 is above the largest possible distance, 3 × 255² = 195075, so palette
			// entry 0 always becomes the first candidate.
			int maxDistance = 196608;
			error = 0;
			if (rle_data == null)
			{
				rle_data = new List<byte>();
			}
			else
			{
				rle_data.Clear();
			}
			// Runs follow columns, because each column is scanned top to bottom before the next.
			for (int x = 0; x < source.PixelWidth; x++)
			{
				for (int y = 0; y < source.PixelHeight; y++)
				{
					int offset = (y * source.PixelWidth + x) * 4;
					byte red = pixels[offset + 2];
					byte green = pixels[offset + 1];
					byte blue = pixels[offset];
					int nearest = 0;
					int bestDistance = maxDistance;
					for (int k = 0; k < paletteCount; k++)
					{
						int distance = ImageHelper.difsq((int)palette_r[k], (int)red) + ImageHelper.difsq((int)palette_g[k], (int)green) + ImageHelper.difsq((int)palette_b[k], (int)blue);
						if (distance < bestDistance)
						{
							bestDistance = distance;
							nearest = k;
						}
					}
					error += bestDistance;
					// A run is written when the colour changes or the run reaches maxRunLength.
					// The first pixel only sets runColour, since runLength is still 0.
					if (runColour == -1 || nearest != runColour || runLength == maxRunLength)
					{
						if (runLength != 0)
						{
							rle_data.Add((byte)((runLength - 1 << bpp) | runColour));
							runLength = 0;
						}
						runColour = nearest;
					}
					runLength++;
				}
			}
			error /= source.PixelWidth * source.PixelHeight;
			// Writes the last run, which the loop leaves pending.
			rle_data.Add((byte)((runLength - 1 << bpp) | runColour));
			packetCount = ImageHelper.EstimatePacketCount(palette_data.Count, rle_data.Count);
			return true;
		}

		/// <summary>
		/// Two ceiling divisions. With 100 run bytes and 14 palette bytes, (100 + 7 + 54) / 55 = 2
		/// and (14 + 56) / 57 = 1, giving 3.
		/// </summary>
		private static int EstimatePacketCount(int paletteSize, int rleSize)
		{
			int imageEstimate = (rleSize + rleHeadBytes + rleDataBytes - 1) / rleDataBytes;
			int paletteEstimate = (paletteSize + rlePaletteBytes - 1) / rlePaletteBytes;
			return imageEstimate + paletteEstimate;
		}

		/// <summary>
		/// Tries bpp 1 to 6 on a copy at most 30 by 30, or smaller if the limits are smaller. It
		/// returns the first bpp whose error is below 150, otherwise 7.
		/// </summary>
		private static byte GetBestBpp(BitmapSource source, int maxWidth, int maxHeight)
		{
			BitmapSource sample = Resize(source, Math.Min(30, maxWidth), Math.Min(30, maxHeight));
			for (byte bpp = bppMin; bpp < bppMax; bpp++)
			{
				int error;
				int packetCount;
				Generate(sample, (int)bpp, out error, out packetCount);
				if (error < bppQualityLimit)
				{
					return bpp;
				}
			}
			return bppMax;
		}

		public static Wp2Image GetWp2Image(BitmapSource source, byte bpp)
		{
			// Fits the image within 160 by 128, the largest size Wp2Bitmap accepts, with no packet
			// limit.
			return GetWp2Image(source, 160, 128, 0, bpp);
		}

		/// <summary>
		/// maxPacketCount 0 means no limit and bpp 0 means choose one. Returns null if 1000 shrinks
		/// never meet the limit.
		/// </summary>
		public static Wp2Image GetWp2Image(BitmapSource source, int maxWidth, int maxHeight, int maxPacketCount, byte bpp = 0)
		{
			BitmapSource bitmapSource = ConvertToRgb32(source);
			if (bpp == 0)
			{
				bpp = GetBestBpp(bitmapSource, maxWidth, maxHeight);
			}
			for (int attempt = 0; attempt < maximumShrinks; attempt++)
			{
				BitmapSource resized = Resize(bitmapSource, maxWidth, maxHeight);
				int error;
				int packetCount;
				bool generated = Generate(resized, bpp, out error, out packetCount);
				if (generated && ((maxPacketCount == 0) || (packetCount <= maxPacketCount)))
				{
					return new Wp2Image((byte)resized.PixelWidth, (byte)resized.PixelHeight, bpp, rle_data.ToArray(), palette_data.ToArray());
				}
				// The square root turns the packet ratio into a ratio per side. With a limit of 10
				// and an estimate of 40, the scale is 0.5 × 0.83 = 0.415, so 160 by 128 becomes 66
				// by 53.
				double scale = Math.Sqrt((double)maxPacketCount / packetCount) * shrinkFactor;
				maxWidth = (int)(maxWidth * scale);
				maxHeight = (int)(maxHeight * scale);
			}
			return null;
		}

		private static BitmapSource ConvertToRgb32(BitmapSource source)
		{
			if (source.Format == PixelFormats.Bgr32)
			{
				return source;
			}
			return new FormatConvertedBitmap(source, PixelFormats.Bgr32, null, 0.0);
		}

		/// <summary>
		/// Scales both sides by the smaller ratio so the image fits both limits. It never enlarges,
		/// returning source itself when it already fits.
		/// </summary>
		private static BitmapSource Resize(BitmapSource source, int maxWidth, int maxHeight)
		{
			double widthScale = maxWidth / (double)source.PixelWidth;
			double heightScale = maxHeight / (double)source.PixelHeight;
			double scale = Math.Min(widthScale, heightScale);
			if (scale >= 1.0)
			{
				return source;
			}
			ScaleTransform scaleTransform = new ScaleTransform();
			scaleTransform.ScaleX = scale;
			scaleTransform.ScaleY = scale;
			TransformedBitmap transformedBitmap = new TransformedBitmap();
			transformedBitmap.BeginInit();
			transformedBitmap.Source = source;
			transformedBitmap.Transform = scaleTransform;
			transformedBitmap.EndInit();
			return transformedBitmap;
		}

		/// <summary>
		/// Uses a stride of width × 4, which relies on the 4-byte Bgr32 layout.
		/// </summary>
		private static byte[] GetPixels(BitmapSource source)
		{
			int pixelWidth = source.PixelWidth;
			int pixelHeight = source.PixelHeight;
			int stride = source.PixelWidth * 4;
			byte[] array = new byte[pixelWidth * pixelHeight * 4];
			source.CopyPixels(array, stride, 0);
			return array;
		}
    }

        internal class RleColor
        {
            public int index { get; set; }
            public byte r { get; set; }
            public byte g { get; set; }
            public byte b { get; set; }
            public int w { get; set; }

            public RleColor()
            {
            }
            public RleColor(byte a)
            {
                r = a;
                b = a;
                g = a;
            }

            /// <summary>
            /// Red from bits 0-4 and blue from bits 11-15 are doubled to match green's 6-bit range,
            /// so index 1055 gives r 62, g 32, b 0.
            /// </summary>
            public void Convert16(int i, int ww)
            {
                index = 1;
                w = ww;

                r = (byte)(i & 31);
                i >>= 5;
                g = (byte)(i & 63);
                i >>= 6;
                b = (byte)(i & 31);
                r <<= 1;
                b <<= 1;
            }

            public bool IsDark
            {
                get { return r < 3 && g < 3 && b < 3; }
            }

            private bool IsMatch(RleColor c)
            {
                return (c.r == r) && (c.g == g) && (c.b == b);
            }

            /// <summary>
            /// 8-bit channels are cut to 5-6-5 bits, so (255, 128, 0) gives 31 | 32&lt;&lt;5 =
            /// 1055.
            /// </summary>
            public static int ConvertFromRgb(byte red, byte green, byte blue)
            {
                int LightRed = red;
                int LightGreen = green;
                int LightBlue = blue;
                LightBlue >>= 3;
                LightGreen >>= 2;
                LightRed >>= 3;
                LightGreen <<= 5;
                LightBlue <<= 11;
                return LightRed | LightGreen | LightBlue;
            }
        }

}
