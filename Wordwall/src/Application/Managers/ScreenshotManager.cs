/*
 * Renders a Wordwall document off-screen and returns it as a full-size JPEG plus a 160×120 JPEG
 * thumbnail, both in memory streams. GetScreenshot runs on a worker thread and hands the two
 * phases to the main UI thread in order: BuildDocument lays out and starts the game, then
 * CaptureScreenshot draws the layer tree into a bitmap. The calling thread blocks on a wait handle
 * after each phase. BuildDocument stores the render size in the static LayerManager.ScreenSize,
 * and the capture reads it back from there, so the build must finish before the capture runs.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.Application.Print;
using MILATOR.Wordwall.View.Play.Builders;
using MILATOR.Wordwall.View.Play.Layers;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.Application.Managers
{
    public static class ScreenshotManager
    {
        private const int JpegQuality = 100;
        private const double ThumbWidth = 160;
        private const double ThumbHeight = 120;

        /// <summary>
        /// scaleDecreaseFactor crops that fraction from every edge and stretches the rest to full
        /// size. If the build throws, or either wait times out, the outputs are null. Otherwise
        /// they are returned unrewound, positioned after their written bytes.
        /// </summary>
        public static void GetScreenshot(WordwallDocument document, out MemoryStream screenshot, out MemoryStream thumbnail, Size renderSize, ScreenshotTypeEnum screenshotType, double scaleDecreaseFactor = 0.0)
        {
            // One timer covers both phases, so the second console figure includes the build time.
            Stopwatch timer = new Stopwatch();
            timer.Start();

            EventWaitHandle waitForActivityToBeBuilt = new EventWaitHandle(false, EventResetMode.AutoReset);
            ThreadManager.DispatchToMain(delegate
            {
                try
                {
                    BuildDocument(document, renderSize, screenshotType);
                    // The signal is queued at ContextIdle priority, below Render, so it fires only
                    // after the layout and render work that the build queued has run.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => waitForActivityToBeBuilt.Set()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
                }
                catch
                {
                    // ignored
                }
            }, System.Windows.Threading.DispatcherPriority.Render);

            // A build that throws never sets the handle, so a failure shows up here as a 5-second
            // timeout rather than an exception.
            bool waitSucceded = waitForActivityToBeBuilt.WaitOne(5000);
            // The 50 ms pause gives the UI thread a last moment to settle before the capture is
            // queued.
            if (waitSucceded)
                Thread.Sleep(50);
            Console.WriteLine("Built in {0} milliseconds", timer.ElapsedMilliseconds);

            EventWaitHandle waitForScreenshotToBeCaptured = new EventWaitHandle(false, EventResetMode.ManualReset);

            MemoryStream screenshotOut = null;
            MemoryStream thumbnailOut = null;

            if (waitSucceded)
            {
                // A null document still sets the handle, so the caller is released immediately
                // with null outputs.
                ThreadManager.DispatchToMain(() => { if (document != null) CaptureScreenshot(document, out screenshotOut, out thumbnailOut, scaleDecreaseFactor); waitForScreenshotToBeCaptured.Set(); }, System.Windows.Threading.DispatcherPriority.Normal);
                waitForScreenshotToBeCaptured.WaitOne(2500);
            }

            screenshot = screenshotOut;
            thumbnail = thumbnailOut;

            timer.Stop();
            Console.WriteLine("Screenshot generated in {0} milliseconds", timer.ElapsedMilliseconds);
        }

        private static void BuildDocument(WordwallDocument document, Size renderSize, ScreenshotTypeEnum screenshotType)
        {
            // This is the shared size that CaptureScreenshot later uses for the bitmap, viewbox
            // and viewport.
            LayerManager.ScreenSize = renderSize;

            //the the game to the first one, or printgame if is a ptinting screenshot
            if (screenshotType == ScreenshotTypeEnum.Print)
            {
                document.TheGame = document.TheTemplate.SelectedGame;
                TemplateBuilder.BuildForBatch(document, PrintManager.PrintTheme);
            }
            else
            {
                // A template with no games throws here, and GetScreenshot treats that as a failed
                // build.
                document.TheGame = document.TheTemplate.Games[0];
                TemplateBuilder.BuildForBatch(document, WordwallApp.DefaultTheme);
            }

            LayerManager layerManager = document.TheView.LayerManager;
            layerManager.PostLoadedInitialize();
            layerManager.ForceLayoutMeasurement();

            // Only the Thumb type starts the game in screenshot mode. Print and every other type
            // start it as a preview.
            if (screenshotType == ScreenshotTypeEnum.Thumb)
            {
                document.TheGame.OnGameCommandStartAsScreenshot();
            }
            else
            {
                document.TheGame.OnGameCommandStartAsPreview();
            }

            // This runs after the game has started, so the captured frame shows the end of the
            // intro rather than its first frame.
            layerManager.ForceRapidIntro();
        }

        private static void CaptureScreenshot(WordwallDocument document, out MemoryStream screenshot, out MemoryStream thumbnail, double scaleDecreaseFactor)
        {
            CaptureScreenshot(document.TheView.LayerManager, out screenshot, out thumbnail, scaleDecreaseFactor);
            // The layer manager is disposed right after its one capture, so capturing the document
            // again needs a fresh BuildDocument.
            document.TheView.LayerManager.Dispose();
        }

        // Dimensions - needs to be 3:4 ratio
        // 120 * 160
        private static void CaptureScreenshot(FrameworkElement frameworkElement, out MemoryStream mainStream, out MemoryStream thumbStream, double scaleDescreaseFactor)
        {
            Rect rect = new Rect(0, 0, LayerManager.ScreenSize.Width, LayerManager.ScreenSize.Height);
            int width = (int)LayerManager.ScreenSize.Width;
            int height = (int)LayerManager.ScreenSize.Height;

            // For example, a factor of 0.1 on an 800×600 screen gives a viewbox at (80, 60) sized
            // 640×480. The viewport below then enlarges it 1.25× to fill 800×600. A factor of 0
            // keeps the whole screen.
            double scaleIncreaseFactor = 1.0 - scaleDescreaseFactor * 2.0;

            var bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            var sb = new System.Windows.Media.VisualBrush(frameworkElement);
            var dv = new System.Windows.Media.DrawingVisual();
            sb.Viewbox = new Rect(LayerManager.ScreenSize.Width * scaleDescreaseFactor, LayerManager.ScreenSize.Height * scaleDescreaseFactor, LayerManager.ScreenSize.Width * scaleIncreaseFactor, LayerManager.ScreenSize.Height * scaleIncreaseFactor);
            sb.ViewboxUnits = System.Windows.Media.BrushMappingMode.Absolute;
            sb.Viewport = new Rect(0, 0, LayerManager.ScreenSize.Width, LayerManager.ScreenSize.Height);
            sb.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;

            using (System.Windows.Media.DrawingContext dc = dv.RenderOpen())
                dc.DrawRectangle(sb, null, rect);

            bmp.Render(dv);

            System.Windows.Media.Imaging.JpegBitmapEncoder encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
            encoder.QualityLevel = JpegQuality;
            System.Windows.Media.Imaging.BitmapFrame bf = System.Windows.Media.Imaging.BitmapFrame.Create(bmp);
            encoder.Frames.Add(bf);
            mainStream = new MemoryStream();
            encoder.Save(mainStream);
            // The WPF frame is re-encoded as BMP so GDI+ can load it and scale it down with
            // bicubic interpolation.
            System.Drawing.Bitmap drawingBitmap;
            using (var bmapStream = new MemoryStream())
            {
                var bmpEnc = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                bmpEnc.Frames.Add(bf);
                bmpEnc.Save(bmapStream);
                // GDI+ expects the stream behind a Bitmap to stay open for the bitmap's lifetime,
                // so the pixels are copied into a bitmap that does not depend on this stream.
                using (var streamBitmap = new System.Drawing.Bitmap(bmapStream))
                    drawingBitmap = new System.Drawing.Bitmap(streamBitmap);
            }

            var resizedBitmap = new System.Drawing.Bitmap((int)ThumbWidth, (int)ThumbHeight);
            System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(resizedBitmap);
            graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // The whole frame is stretched into 160×120 whatever its own aspect ratio.
            graph.DrawImage(drawingBitmap, 0, 0, (int)ThumbWidth, (int)ThumbHeight);

            thumbStream = new MemoryStream();
            var encoderParamters = new System.Drawing.Imaging.EncoderParameters(1);
            var encoderParam = System.Drawing.Imaging.Encoder.Quality;
            var encoderParamater = new EncoderParameter(encoderParam, (long)JpegQuality);
            encoderParamters.Param[0] = encoderParamater;
            // If no installed encoder reports the JPEG MIME type, GetEncoderInfo returns null
            // here.
            resizedBitmap.Save(thumbStream, GetEncoderInfo("image/jpeg"), encoderParamters);
        }

        /// <summary>
        /// Does an exact, case-sensitive MIME type match over the installed GDI+ encoders and
        /// returns the first hit.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; j++)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
    }
}
