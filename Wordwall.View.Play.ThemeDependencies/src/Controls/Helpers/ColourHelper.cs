/*
 * Keeps one shared tile palette for the whole application and derives colours from it. When the
 * theme or the seed changes, SetTheme builds the palette from theme resources: a normal colour
 * array, lighter chip colours and brighter highlighted colours. GetTileColour and GetChipPalette
 * read that shared state, so SetTheme must run first; until then GetTileColour returns black.
 * Entry 0 of each tile array is the uncoloured colour, and the rest are cycled through by palette
 * index. The HSL and rearrangement helpers are private colour utilities.
 */
using System;

using System.Windows;
using System.Windows.Media;

using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Themes;
namespace MILATOR.Wordwall.View.Play.Controls.Helpers
{
    public static class ColourHelper
    {
        /// <summary>
        /// Number of independent attempts, and random swaps per attempt, used by RandomMixUp.
        /// </summary>
        private const  Int32 numberOfTries = 5;
        private const  Int32 mixes         = 200;

        #region application parameters

        /// <summary>
        /// Theme and seed the current palette was built for; these are static, so every caller
        /// shares them.
        /// </summary>
        private static Theme appliedTheme = null;
        private static Int32 appliedSeed = 0;
        #endregion

        public static void SetTheme(FrameworkElement context, Theme theme, Int32? seed)
		{
            // The palette is rebuilt only when the theme differs or a non-null seed differs from
            // the last one; a null seed keeps the previous seed.
            if (appliedTheme != theme
			 || (seed != null && appliedSeed != seed))
            {
                appliedTheme = theme;
                if (seed != null)
                {
                    appliedSeed = (Int32) seed;
                }

                String colorPalletteName = appliedTheme.InternalName
                                         + "TilePaletteNormal";

                // With several palettes, a resource suffix is picked by seed, 1 to
                // NumberOfPalettes for a non-negative seed; for example, seed 7 with 3 palettes
                // gives 1 + 7 % 3 = 2.
                if (appliedTheme.NumberOfPalettes > 1)
                {
                    colorPalletteName += GetRandomColourPaletteSet(appliedTheme.NumberOfPalettes);
                }

                palette = new Palette();
                palette.NormalColors = (Color[])context.TryFindResource(colorPalletteName);
                // If the theme has no such resource, the BlockTilePaletteNormal1 array is used
                // instead.
                if (palette.NormalColors == null)
                {
					Color[] colors = (Color[])context.TryFindResource("BlockTilePaletteNormal1");
                    palette.NormalColors = colors;
                }
                // Chip colours skip entry 0, so there is one fewer of them than normal colours,
                // and each is moved a third of the way toward white.
                palette.ChipColors = new Color[palette.NormalColors.Length - 1];
                for (Int32 i = 1; i < palette.NormalColors.Length; i++)
                {
                    palette.ChipColors[i - 1] = palette.NormalColors[i].Whiten(0.333f);
                }

                // Highlighted colours match the normal ones index for index, each brightened by
                // 0.15 through the HSP helper.
                palette.HighlightedColors = new Color[palette.NormalColors.Length];
                for (Int32 i = 0; i < palette.NormalColors.Length; i++)
				{
					Color h = palette.NormalColors[i].ModifyBrightness(0.15f);
					palette.HighlightedColors[i] = h;
                }
            }
        }

        public static Color[] GetChipPalette(ColourTypeEnum foreOrBack)
		{
             String keyname =  foreOrBack == ColourTypeEnum.Foreground
             ? "Foreground"
             : "Background";
            
            // Application-wide lookup keyed by the theme name plus ChipPalette plus Foreground or
            // Background; appliedTheme must already be set by SetTheme.
            Color[] colors = (Color[])System.Windows.Application.Current.TryFindResource(appliedTheme.InternalName + "ChipPalette" + keyname);
            if (colors == null)
            {
                // Without a theme resource, foreground chips fall back to plain black and
                // background chips to the whitened tile colours.
                if (foreOrBack == ColourTypeEnum.Foreground)
                {
                    return new[] { Colors.Black };
                }
                return palette.ChipColors;
            }
            return colors;
        }

        public static Color GetTileColour(FrameworkElement context, Int32? paletteIndex, Boolean isHighlighted, Boolean isColored)
        {
            if (palette == null)
            {
                return Colors.Black;
            }

            Color[] colors = isHighlighted
            ? palette.HighlightedColors
            : palette.NormalColors;

            Int32 index;
            // Uncoloured requests, and coloured ones with a null or negative index, all take entry
            // 0.
            if (isColored)
            {
                index = paletteIndex == null
                ? -1
                : (Int32) paletteIndex;
            }
            else
            {
                return colors[0];
            }
            if (index < 0)
            {
                return colors[0];
            }
            // Entries from 1 onward are cycled: with 6 colours c is 5, so index 0 gives entry 1
            // and index 7 gives entry (7 % 5) + 1 = 3.
            Int32 c = colors.Length - 1;
            return colors[(index % c) + 1];
        }

        public static Brush GetBackgroundBrush(FrameworkElement context)
        {
            Color backgroundColor = GetBackgroundColor(context);
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Ignores the context and always returns white.
        /// </summary>
        private static Color GetBackgroundColor(FrameworkElement context)
        {
            return Colors.White;
        }

        private static Int32 GetRandomColourPaletteSet(Int32 numberOfPalettes)
        {
            return 1 + appliedSeed % numberOfPalettes;
        }

        private static Palette palette = null;

        #region colour modifiers

        #region HSP
        /// <summary>
        /// Blends each channel toward 255 by factor and keeps alpha; with factor 0.333, a channel
        /// of 0 becomes 84, because 255 × 0.333 = 84.9 is truncated by the Byte cast.
        /// </summary>
        private static Color Whiten(this Color c, float factor)
        {
            float f = 1 - factor;
            float w = 255 * factor;
            c.R = (Byte)(c.R * f + w);
            c.G = (Byte)(c.G * f + w);
            c.B = (Byte)(c.B * f + w);
            return c;
        }

        /// <summary>
        /// The brightness change is done in the HSP model by the HSPColour helper.
        /// </summary>
        private static Color ModifyBrightness(this Color c, float changeFactor)
        {
            MILATOR.Wordwall.View.Play.Controls._Helpers.HSPColour hsp = new _Helpers.HSPColour(c);
            return hsp.ModifyBrightness(changeFactor);
        }
        #endregion

        #region HSL
        /// <summary>
        /// Each HSL modifier converts to HSL, shifts one component, clamps and converts back,
        /// carrying alpha through; luminosity and saturation deltas are in 0 to 1 units and hue
        /// deltas are in degrees.
        /// </summary>
        private static Color ModifyLuminosity(this Color c, float luminosityDelta)
        {
            HSLColor hslColor = RGBToHSL(c);
            hslColor.L = hslColor.L + luminosityDelta;
            ClampHSL(hslColor);
            return HSLToRGB(hslColor);
        }

        private static Color ModifyHue(this Color c, float hueDelta)
        {
            HSLColor hslColor = RGBToHSL(c);
            hslColor.H = hslColor.H + hueDelta;
            ClampHSL(hslColor);
            return HSLToRGB(hslColor);
        }

        private static Color ModifySaturation(this Color c, float saturationDelta)
        {
            HSLColor hslColor = RGBToHSL(c);
            hslColor.S = hslColor.S + saturationDelta;
            ClampHSL(hslColor);
            return HSLToRGB(hslColor);
        }

        /// <summary>
        /// Converts to HSL with H in degrees from 0 up to 360 and S, L and A from 0 to 1. Pure red
        /// (255, 0, 0) gives max 1, min 0, L 0.5, S = 1 / (2 − 1) = 1 and H 0; a grey has delta 0,
        /// so H and S stay 0.
        /// </summary>
        private static HSLColor RGBToHSL(Color c)
        {
            float fr = c.R / 255f;
            float fg = c.G / 255f;
            float fb = c.B / 255f;
            float fa = c.A / 255f;

            float min = Math.Min(Math.Min(fr, fg), fb);
            float max = Math.Max(Math.Max(fr, fg), fb);
            float delta = max - min;
            float H = 0.0f;
            float S = 0.0f;
            float L = (float)((max + min) / 2.0f);

            if (delta != 0f)
            {
                if (L < 0.5f)
                {
                    S = (float)(delta / (max + min));
                }
                else
                {
                    S = (float)(delta / (2.0f - max - min));
                }
                if (fr == max)
                {
                    H = (fg - fb) / delta;
                }
                else if (fg == max)
                {
                    H = 2.0f + (fb - fr) / delta;
                }
                else if (fb == max)
                {
                    H = 4.0f + (fr - fg) / delta;
                }
            }
            H *= 60.0f;
            if (H < 0.0f)
            {
                H += 360f;
            }
            return new HSLColor {A = fa, H = H, L = L, S = S };
        }

        /// <summary>
        /// Clamps L and S to the range 0 to 1 and shifts H by whole turns into 0 to 360, so a hue
        /// of 400 becomes 40 and −30 becomes 330.
        /// </summary>
        private static void ClampHSL(HSLColor c)
        {
            if (c.L > 1)
            {
                c.L = 1F;
            }
            if (c.L < 0)
            {
                c.L = 0F;
            }

            // Saturation clamping
            if (c.S > 1f)
            {
                c.S = 1f;
            }
            if (c.S < 0)
            {
                c.S = 0F;
            }
            // Hue clamping
            while (c.H > 360)
            {
                c.H -= 360f;
            }

            while (c.H < 0)
            {
                c.H += 360f;
            }
        }

        /// <summary>
        /// Zero saturation gives a grey of L × 255 on every channel; otherwise t1 and t2 bound the
        /// channel range, and the three channels sample the hue a third of a turn apart.
        /// </summary>
        private static Color HSLToRGB(HSLColor c)
        {
            Byte fr;
            Byte fg;
            Byte fb;

            if (c.S == 0)
            {
                fr = (Byte)Math.Round(c.L * 255d);
                fg = (Byte)Math.Round(c.L * 255d);
                fb = (Byte)Math.Round(c.L * 255d);
            }
            else
            {
                double H = c.H / 360d;
                double t2;

                if (c.L < 0.5)
                {
                    t2 = c.L * (1d + c.S);
                }
                else
                {
                    t2 = (c.L + c.S) - (c.L * c.S);
                }
                double t1 = 2d * c.L - t2;
                double tr = H + (1d / 3d);
                double tg = H;
                double tb = H - (1d / 3d);
                tr = HelperForHSLToRGB(tr, t1, t2);
                tg = HelperForHSLToRGB(tg, t1, t2);
                tb = HelperForHSLToRGB(tb, t1, t2);
                fr = (Byte)Math.Round(tr * 255d);
                fg = (Byte)Math.Round(tg * 255d);
                fb = (Byte)Math.Round(tb * 255d);
            }
            Byte A = (Byte)Math.Round(c.A * 255d);

            return Color.FromArgb(A, fr, fg, fb); ;
        }

        /// <summary>
        /// Maps a hue position, wrapped into 0 to 1, onto a channel value: it rises from t1 to t2
        /// over the first sixth, holds t2 up to one half, falls back to t1 by two thirds, and is t1
        /// after that.
        /// </summary>
        private static Double HelperForHSLToRGB(Double c, Double t1, Double t2)
        {
            if (c < 0) c += 1f;
            if (c > 1) c -= 1f;
            if (6d * c < 1) return t1 + (t2 - t1) * 6f * c;
            if (2d * c < 1) return t2;
            if (3d * c < 2) return t1 + (t2 - t1) * ((2d / 3d) - c) * 6f;
            return t1;
        }

        #endregion
        #endregion

        #region colour re-arrangement
        /// <summary>
        /// Sum of absolute R, G and B differences, ignoring alpha; the result lies between 0 and
        /// 765.
        /// </summary>
        private static Int32 GetDistance(Color c1, Color c2)
        {
            Int32 r = Math.Abs(c1.R - c2.R);
            Int32 g = Math.Abs(c1.G - c2.G);
            Int32 b = Math.Abs(c1.B - c2.B);
            return r + g + b;
        }

        /// <summary>
        /// Sums the distances between neighbours in a ring over entries 1 to Length − 1, leaving
        /// out entry 0; with 4 colours it adds the pairs 1–2, 2–3 and 3–1.
        /// </summary>
        private static Int32 GetDistance(Color[] colors)
        {
            Int32 distance = 0;
            for (Int32 i = 0, j = colors.Length - 1; i < j; i++)
            {
                Color ci = colors[i + 1];
                Color cj = colors[((i + 1) % j) + 1];
                distance += GetDistance(ci, cj);
            }
            return distance;
        }

        private static Color[] GetCopy(Color[] colors)
        {
            Color[] copy = new Color[colors.Length];
            Int32 i = 0;
            foreach(Color c in colors)
            {
                copy[i++] = new Color {B = c.B, G = c.G, R = c.R, A = c.A };
            }
            return copy;
        }

        /// <summary>
        /// Seeded search for an order of entries 1 onward that pushes similar colours apart. Each
        /// of numberOfTries attempts starts from the input order and makes mixes random swaps,
        /// undoing any swap that lowers the ring distance, and the attempt with the largest
        /// distance is returned. Entry 0 is never moved, and the same input with the same seed
        /// always gives the same result.
        /// </summary>
        private static Color[] RandomMixUp(Color[] colors, Int32 seed)
        {
            Random rnd = new Random(seed);
            Int32 length = colors.Length;
            Int32 best = -1;
            Color[] copy = colors;
            for (Int32 t = 0; t < numberOfTries; t++)
            {
                Color[] copyTry = GetCopy(colors);
                Int32 distance = GetDistance(copyTry);
                for (Int32 m = 0; m < mixes; m++)
                {
                    // Indices range from 1 to length − 1; i and j may be equal, which makes the
                    // swap change nothing.
                    Int32 i = rnd.Next(1, length);
                    Int32 j = rnd.Next(1, length);

                    Color temp = copyTry[i];
                    copyTry[i] = copyTry[j];
                    copyTry[j] = temp;

                    Int32 ndistance = GetDistance(copyTry);
                    if (ndistance < distance)
                    {
                        temp = copyTry[i];
                        copyTry[i] = copyTry[j];
                        copyTry[j] = temp;
                    }
                    else
                    {
                        distance = ndistance;
                    }
                }

                // best starts at −1, so the first attempt is always taken.
                if(distance > best)
                {
                    best = distance;
                    copy = copyTry;
                }
            }

            return copy;
        }
        #endregion
    }
}
