/*
 * Holds an image's encoded pixel bytes with its width, height and bits per pixel. The constructor
 * rejects a width outside 1-160, a height outside 1-128, bits per pixel outside 1-7 and null pixel
 * data. The getters return the stored values.
 */
using System;
using System.Drawing;

namespace MILATOR.Response.Wordpad.Interface.Image
{    
    public class Wp2Bitmap
    {
        private byte[] PixelData;
        private byte BitsPerPixel;
        private byte Height;
        private byte Width;

        public Wp2Bitmap(byte width, byte height, byte bpp, byte[] pixelData, byte[] primaryPaletteData = null, byte[] secondaryPaletteData = null)
        {
            if (width > 160 || height > 128 || width == 0 || height == 0 || bpp == 0 || bpp > 7)
            {
                throw new ArgumentOutOfRangeException("width, height or bpp out of range");
            }
            if (pixelData == null)
            {
                throw new ArgumentNullException("pixel data should not be null");
            }
            PixelData = pixelData;
            BitsPerPixel = bpp;
            Height = height;
            Width = width;
        }

        public byte[] GetPixelData()
        {
            return PixelData;
        }

        /// <summary>
        /// Byte count of the pixel data, cast to 16 bits.
        /// </summary>
        public ushort GetLength()
        {
            return (ushort)PixelData.Length;
        }

        public byte GetHeight()
        {
            return Height;
        }

        public byte GetWidth()
        {
            return Width;
        }

        public byte GetBitsPerPixel()
        {
            return BitsPerPixel;
        }
    }
}
