/*
 * Reduces an 8-bit RGB colour to 5-6-5 precision and packs it into 16 bits, blue highest, the same
 * layout ImageHelper writes.
 */
using System;

namespace MILATOR.Response.Wordpad.Interface.Image
{
    public class Wp2Colour
    {
        private int red;
        private int green;
        private int blue;

        public bool IsWhite
        {
            get
            {
                // 31, 63 and 31 are the 5-, 6- and 5-bit maxima, so inputs need at least 248, 252
                // and 248.
                return (red == 31) && (green == 63) && (blue == 31);
            }
        }

        public bool IsBlack
        {
            get
            {
                return (red == 0) && (green == 0) && (blue == 0);
            }
        }

        public Wp2Colour(byte red, byte green, byte blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.red >>= 3;
            this.green >>= 2;
            this.blue >>= 3;
        }

        /// <summary>
        /// White packs to 65535.
        /// </summary>
        public UInt16 GetRgb16()
        {
            int retVal = blue << 11;
            retVal |= green << 5;
            retVal |= red;
            return (UInt16)(retVal);
        }
    }
}
