/*
 * Measure lays the text out with FormattedText, starting at the maximum font size and shrinking
 * until it fits the available size, and keeps that layout for Render and GetBitmapSource. Render
 * draws the layout on a given DrawingContext; GetBitmapSource draws it into a new 96-dpi bitmap of
 * the measured size. Measure must run first: before it, Render draws nothing and GetBitmapSource
 * returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Play.Rendering
{
    /// <summary>
    /// Draws a tile's text without its markup tags, at the largest font size up to the maximum that
    /// fits the available size, wrapping at the available width.
    /// </summary>
    public class TextRenderer : Renderer
    {
        private const double minFontSize = 6;

        private FormattedText formattedText;

        public override bool Measure(string data, int? cursorPosition, TileShapeEnum shape, FontFamily fontFamily, Brush brush, Brush stroke, double maxFontSize, TextAlignment alignment)
        {
            Data = data;
            string text = data == null ? string.Empty : data.StripTags();
            Typeface typeface = new Typeface(fontFamily ?? SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            // A maximum below 6 is raised to 6. Each pass that does not fit cuts the size by a
            // tenth, never below 6: from 20 it tries 20, 18, 16.2, 14.58 and so on.
            double fontSize = Math.Max(minFontSize, maxFontSize);

            while (true)
            {
                formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontSize, brush ?? Brushes.Black);
                formattedText.TextAlignment = alignment;
                if (IsLimited(AvailableSize.Width))
                {
                    formattedText.MaxTextWidth = AvailableSize.Width;
                }

                // A dimension that IsLimited rejects always passes, so with no usable bounds the
                // first size is kept.
                bool fits = (!IsLimited(AvailableSize.Height) || formattedText.Height <= AvailableSize.Height)
                         && (!IsLimited(AvailableSize.Width) || formattedText.WidthIncludingTrailingWhitespace <= AvailableSize.Width);
                if (fits || fontSize <= minFontSize)
                {
                    break;
                }
                fontSize = Math.Max(minFontSize, fontSize * 0.9);
            }

            InternalWidth = IsLimited(AvailableSize.Width) ? Math.Min(formattedText.Width, AvailableSize.Width) : formattedText.Width;
            InternalHeight = formattedText.Height;
            // Always reports success, even when the text still overflows at size 6.
            return true;
        }

        public override void Render(DrawingContext context)
        {
            if (formattedText == null)
            {
                return;
            }
            // With a wrap width the text is aligned within that width, so it is drawn from the
            // left of the final area; otherwise it is centred by the offsets.
            double x = formattedText.MaxTextWidth > 0 ? (FinalSize.Width - formattedText.MaxTextWidth) / 2 : OffsetX;
            context.DrawText(formattedText, new Point(x, OffsetY));
        }

        protected override BitmapSource GetBitmapSource()
        {
            if (formattedText == null || InternalWidth < 1 || InternalHeight < 1)
            {
                return null;
            }
            FinalSize = new Size(InternalWidth, InternalHeight);
            // Fixes the wrap width at the rounded-up width, which also makes Render centre within
            // it: a width of 40.3 gives x = (40.3 − 41) / 2 = −0.35.
            formattedText.MaxTextWidth = Math.Ceiling(InternalWidth);

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                Render(context);
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(InternalWidth), (int)Math.Ceiling(InternalHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        private static bool IsLimited(double size)
        {
            // Infinite, NaN, zero or negative sizes, and sizes of a million or more, all count as
            // no limit.
            return !double.IsInfinity(size) && !double.IsNaN(size) && size > 0 && size < 1000000;
        }
    }
}
