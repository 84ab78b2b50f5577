/*
 * Groups three colour arrays (normal, highlighted and chip) as plain public fields with no
 * behaviour or validation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.View.Play.Controls.Helpers;

namespace MILATOR.Wordwall.View.Play.Controls.Helpers
{
    class Palette
    {
        public Color[] NormalColors;
        public Color[] HighlightedColors;
        public Color[] ChipColors;
    }
}
