/*
 * A Wp2Image that carries a second palette for the same pixels. The second palette must meet the
 * same bits-per-pixel length limit as the first.
 */
using System;

namespace MILATOR.Response.Wordpad.Interface.Image
{
    public class Wp2FlipImage : Wp2Image
    {
        private Wp2Palette AlternativePalette;

        public Wp2FlipImage(byte width, byte height, byte bpp, byte[] pixelData, byte[] paletteData, byte[] alternativePaletteData)
            : base(width, height, bpp, pixelData, paletteData)
        {
            // The base constructor has already checked the pixels and the first palette.
            if (alternativePaletteData == null)
            {
                throw new ArgumentNullException("alternative palette cannot be null");
            }
            if (!Wp2Palette.IsPaletteLengthValid(alternativePaletteData, bpp))
            {
                throw new ArgumentException("palette data too long");
            }
            AlternativePalette = new Wp2Palette(alternativePaletteData);
        }

        public Wp2Palette GetAlternativePalette()
        {
            return AlternativePalette;
        }
    }
}
