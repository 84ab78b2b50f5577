/*
 * Converts a WPF Color to hue, saturation and perceived brightness once in the constructor,
 * keeping alpha aside, so that ModifyBrightness can change only the brightness and rebuild red,
 * green and blue through ToRgb. ToRgb picks the hue's sixth of the circle, which fixes which
 * channel is largest and which smallest, then solves for channel values that reach the requested
 * brightness. ModifyBrightness works on a local copy of P and leaves the instance unchanged, so
 * one instance can yield several shades.
 */
using System;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play.Controls._Helpers
{
    /// <summary>
    /// A colour as hue, saturation and perceived brightness (HSP: the brightness is
    /// sqrt(0.299 R² + 0.587 G² + 0.114 B²)), so that a brightness change keeps the hue and the
    /// saturation and looks even across hues.
    /// </summary>
    public class HSPColour
    {
        /// <summary>
        /// Weights of red, green and blue in the brightness; they sum to 1, so a grey of value v
        /// has brightness v.
        /// </summary>
        private const double pr = 0.299;
        private const double pg = 0.587;
        private const double pb = 0.114;

        private readonly byte alpha;

        /// <summary>
        /// Hue from 0 to 1.
        /// </summary>
        private double H { get; set; }

        /// <summary>
        /// Saturation from 0 to 1.
        /// </summary>
        private double S { get; set; }

        /// <summary>
        /// Perceived brightness from 0 to 255.
        /// </summary>
        private double P { get; set; }

        public HSPColour(Color colour)
        {
            alpha = colour.A;
            double r = colour.R;
            double g = colour.G;
            double b = colour.B;

            // Example: pure red (255, 0, 0) gives P = 255 × sqrt(0.299) ≈ 139.4, and a grey (100,
            // 100, 100) gives P = 100.
            P = Math.Sqrt(r * r * pr + g * g * pg + b * b * pb);

            // Greys have no hue; handling them first also keeps every later denominator, the
            // largest channel minus the smallest, above zero.
            if (r == g && r == b)
            {
                H = 0;
                S = 0;
            }
            else if (r >= g && r >= b)
            {
                // Each branch fixes the largest channel and then the order of the other two, which
                // picks a sixth of the hue circle; S is always 1 minus smallest over largest. Pure
                // red lands here, since b equals g, with H = 1 and S = 1.
                if (b >= g)
                {
                    H = 1 - (b - g) / (6 * (r - g));
                    S = 1 - g / r;
                }
                else
                {
                    H = (g - b) / (6 * (r - b));
                    S = 1 - b / r;
                }
            }
            else if (g >= r && g >= b)
            {
                if (r >= b)
                {
                    H = 2.0 / 6 - (r - b) / (6 * (g - b));
                    S = 1 - b / g;
                }
                else
                {
                    H = 2.0 / 6 + (b - r) / (6 * (g - r));
                    S = 1 - r / g;
                }
            }
            else
            {
                if (g >= r)
                {
                    H = 4.0 / 6 - (g - r) / (6 * (b - r));
                    S = 1 - r / b;
                }
                else
                {
                    H = 4.0 / 6 + (r - g) / (6 * (b - g));
                    S = 1 - g / b;
                }
            }
        }

        /// <summary>
        /// The colour with its perceived brightness raised by the factor of full brightness (0.15
        /// adds 38 of 255) or lowered by a negative factor; hue, saturation and alpha stay.
        /// Channels that leave the range are clipped.
        /// </summary>
        public Color ModifyBrightness(float changeFactor)
        {
            // The brightness is held to 0..255 before conversion, but a saturated colour can still
            // overshoot a channel: red's P of 139.4 raised by 0.15 gives 177.6, ToRgb then returns
            // r ≈ 325, and Clip cuts it to 255.
            double p = Math.Max(0, Math.Min(255, P + changeFactor * 255));
            double r, g, b;
            ToRgb(H, S, p, out r, out g, out b);
            return Color.FromArgb(alpha, Clip(r), Clip(g), Clip(b));
        }

        private static byte Clip(double value)
        {
            // Math.Round rounds halves to even, so 126.5 becomes 126 and 127.5 becomes 128.
            return (byte)Math.Round(Math.Max(0, Math.Min(255, value)));
        }

        private static void ToRgb(double h, double s, double p, out double r, out double g, out double b)
        {
            // With S set as in the constructor, 1 − S is the smallest channel over the largest;
            // above zero all three channels are present, and at zero the smallest channel is 0.
            double minOverMax = 1 - s;

            if (minOverMax > 0)
            {
                double part;
                if (h < 1.0 / 6)
                {
                    h = 6 * h;
                    part = 1 + h * (1 / minOverMax - 1);
                    // The largest channel is b / minOverMax and the middle one b × part, with part
                    // running from 1 to 1/minOverMax as h goes from 0 to 1; putting both into P² =
                    // 0.299r² + 0.587g² + 0.114b² and solving gives b. For the grey example h = 0
                    // and part = 1, so r = g = b = 100.
                    b = p / Math.Sqrt(pr / minOverMax / minOverMax + pg * part * part + pb);
                    r = b / minOverMax;
                    g = b + h * (r - b);
                }
                else if (h < 2.0 / 6)
                {
                    // In the odd sixths the fraction is measured back from the sixth's upper edge,
                    // so the middle channel falls as the hue rises, mirroring the even sixths.
                    h = 6 * (-h + 2.0 / 6);
                    part = 1 + h * (1 / minOverMax - 1);
                    b = p / Math.Sqrt(pg / minOverMax / minOverMax + pr * part * part + pb);
                    g = b / minOverMax;
                    r = b + h * (g - b);
                }
                else if (h < 3.0 / 6)
                {
                    h = 6 * (h - 2.0 / 6);
                    part = 1 + h * (1 / minOverMax - 1);
                    r = p / Math.Sqrt(pg / minOverMax / minOverMax + pb * part * part + pr);
                    g = r / minOverMax;
                    b = r + h * (g - r);
                }
                else if (h < 4.0 / 6)
                {
                    h = 6 * (-h + 4.0 / 6);
                    part = 1 + h * (1 / minOverMax - 1);
                    r = p / Math.Sqrt(pb / minOverMax / minOverMax + pg * part * part + pr);
                    b = r / minOverMax;
                    g = r + h * (b - r);
                }
                else if (h < 5.0 / 6)
                {
                    h = 6 * (h - 4.0 / 6);
                    part = 1 + h * (1 / minOverMax - 1);
                    g = p / Math.Sqrt(pb / minOverMax / minOverMax + pr * part * part + pg);
                    b = g / minOverMax;
                    r = g + h * (b - g);
                }
                else
                {
                    h = 6 * (-h + 1);
                    part = 1 + h * (1 / minOverMax - 1);
                    g = p / Math.Sqrt(pr / minOverMax / minOverMax + pb * part * part + pg);
                    r = g / minOverMax;
                    b = g + h * (r - g);
                }
            }
            else
            {
                // With the smallest channel at 0, only the largest and middle remain: P² =
                // w_max·max² + w_mid·(max·h)², so max = P / sqrt(w_max + w_mid·h²). Pure red at P
                // 139.4 reaches the last sixth with h = 0 and comes back as (255, 0, 0).
                if (h < 1.0 / 6)
                {
                    h = 6 * h;
                    r = Math.Sqrt(p * p / (pr + pg * h * h));
                    g = r * h;
                    b = 0;
                }
                else if (h < 2.0 / 6)
                {
                    h = 6 * (-h + 2.0 / 6);
                    g = Math.Sqrt(p * p / (pg + pr * h * h));
                    r = g * h;
                    b = 0;
                }
                else if (h < 3.0 / 6)
                {
                    h = 6 * (h - 2.0 / 6);
                    g = Math.Sqrt(p * p / (pg + pb * h * h));
                    b = g * h;
                    r = 0;
                }
                else if (h < 4.0 / 6)
                {
                    h = 6 * (-h + 4.0 / 6);
                    b = Math.Sqrt(p * p / (pb + pg * h * h));
                    g = b * h;
                    r = 0;
                }
                else if (h < 5.0 / 6)
                {
                    h = 6 * (h - 4.0 / 6);
                    b = Math.Sqrt(p * p / (pb + pr * h * h));
                    r = b * h;
                    g = 0;
                }
                else
                {
                    h = 6 * (-h + 1);
                    r = Math.Sqrt(p * p / (pr + pb * h * h));
                    b = r * h;
                    g = 0;
                }
            }
        }
    }
}
