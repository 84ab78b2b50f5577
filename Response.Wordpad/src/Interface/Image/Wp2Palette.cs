/*
 * Wraps palette bytes as two-byte entries and requires an even length. It also supplies the length
 * limit that Wp2Image and Wp2FlipImage check against bits per pixel.
 */
using System;

namespace MILATOR.Response.Wordpad.Interface.Image
{
    public class Wp2Palette
    {
        private byte[] PaletteData;

        public Wp2Palette(byte[] paletteData)
        {
            if (paletteData == null)
            {
                throw new ArgumentNullException("palette data should not be null");
            }
            if (paletteData.Length % 2 == 1)
            {
                throw new ArgumentException("palette data must have even number of bytes");
            }
            PaletteData = paletteData;
        }

        public byte[] GetPaletteData()
        {
            return PaletteData;
        }

        /// <summary>
        /// The byte cast holds because the limit allows at most 128 entries, at bpp 7.
        /// </summary>
        public byte GetPaletteSize()
        {
            return (byte)(PaletteData.Length / 2);
        }

        /// <summary>
        /// Allows at most 2^(bpp+1) bytes, or 2^bpp entries, so bpp 3 allows 16 bytes. paletteData
        /// must not be null.
        /// </summary>
        public static bool IsPaletteLengthValid(byte[] paletteData, byte bitsPerPixel)
        {
            int attributeBits = Power(2, bitsPerPixel + 1);
            if (paletteData.Length > attributeBits)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repeated multiplication; y of 0 gives 1.
        /// </summary>
        private static int Power(int x, int y)
        {
            int retVal = 1;
            while (y-- != 0)
            {
                retVal *= x;
            }
            return retVal;
        }
    }
}
