/*
 * Holds a colour as four floats: alpha, hue, saturation, lightness.
 */
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Play.Controls.Helpers
{
    public class HSLColor
    {
        public float A;
        public float H;
        public float S;
        public float L;
    }
}
