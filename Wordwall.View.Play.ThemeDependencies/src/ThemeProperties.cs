/*
 * Defines an attached brush property that WPF elements inherit down the visual tree, so one value
 * set on a container reaches its descendants unless one of them sets its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MILATOR.Wordwall.View.Play
{
    public static class ThemeProperties
    {
        /// <summary>
        /// Because of the Inherits option, an element with no local value reads the nearest
        /// ancestor's brush, and falls back to black when no ancestor sets one.
        /// </summary>
        public static readonly DependencyProperty PaletteBrushProperty =
            DependencyProperty.RegisterAttached("PaletteBrush", typeof(Brush), typeof(ThemeProperties),
            new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.Inherits));

        public static Brush PaletteBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(PaletteBrushProperty);
        }

        public static void SetPaletteBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(PaletteBrushProperty, value);
        }
    }
}
