/*
 * Renders a WPF element into a bitmap of a requested pixel size, with optional zoom and offset,
 * and returns it as JPEG bytes in a memory stream.
 */
#region

using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

#endregion

namespace MILATOR.Wordwall.View.Toolbox.Image {
    public static class UIElementExtensions {
#region Constants
        /// <summary>
        /// The JPEG encoder accepts quality levels from 1 to 100.
        /// </summary>
        private const int jpegQuality = 70;
#endregion
        public static MemoryStream GetJpegStream(this UIElement source, int renderWidth, int renderHeight, double scale, double transX, double transY) {
            double height = source.RenderSize.Height;
            double width = source.RenderSize.Width;
            var bitmap = new RenderTargetBitmap(renderWidth, renderHeight, 96, 96, PixelFormats.Pbgra32);
            var brush = new VisualBrush(source);
            var visual = new DrawingVisual();
            DrawingContext context = visual.RenderOpen();

            using (context) {
                // The scale maps the element's layout size onto the bitmap. For example, a
                // 200-wide element with renderWidth 400 and scale 1 gets a factor of 2.
                context.PushTransform(new ScaleTransform(scale * renderWidth / width, scale * renderHeight / height));
                // The shift is a fraction of the element's size and is applied before scaling. For
                // example, transX 0.25 on width 200 moves the content 50 units left, which is 100
                // pixels at factor 2.
                context.PushTransform(new TranslateTransform(-transX * width, -transY * height));
                context.DrawRectangle(brush, null, new Rect(new Point(0, 0), new Point(width, height)));
            }

            bitmap.Render(visual);
            var encoder = new JpegBitmapEncoder();
            encoder.QualityLevel = jpegQuality;
            encoder.Frames.Add(BitmapFrame.Create(bitmap));

            var stream = new MemoryStream();
            encoder.Save(stream);
            // The stream position is left at the end after saving. The caller owns the stream and
            // must rewind it before reading.
            return stream;
        }
    }
}
