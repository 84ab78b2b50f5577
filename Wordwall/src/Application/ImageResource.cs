/*
 * Wraps WPF bitmaps as an image resource with a large (full-size) source, a small (thumbnail)
 * source and a pixel size, built from a bitmap, a rendered sketch, an encoded stream or remote
 * URIs. For URI images, Fetch starts the main download and forwards the WPF download events as
 * DownloadCompleted and DownloadFailed, while readers fall back to the small source. Freeze locks
 * one source and records which in FreezeStage; GetWordpadImage reads only that frozen source and
 * caches its conversion, so Freeze must run first. GetWebgameImage, GetBitmapImage and CopyTo
 * encode the image for output.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Behaviours;
using System.IO;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;
using MILATOR.Wordwall.View.Toolbox.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Entities;

namespace MILATOR.Wordwall.Application
{
    public class ImageResource : Resource, IImageResource, IWp2ImageResource
    {
        /// <summary>
        /// Records which source Freeze locked, so FrozenBitmapSource knows which one to return.
        /// </summary>
        public enum FreezeEnum
        {
            None,
            Large,
            Small
        }

        /// <summary>
        /// Uses one bitmap as both the large and the small source, sized by its pixel dimensions
        /// rather than its DPI-scaled size.
        /// </summary>
        public ImageResource(BitmapSource mainSource)
        {
            LargeBitmapSource = mainSource;
            SmallBitmapSource = mainSource;
            Width = mainSource.PixelWidth;
            Height = mainSource.PixelHeight;
        }


        /// <summary>
        /// Draws the strokes in black, red, green or blue at one of four widths on a white 400×300
        /// canvas at 96 DPI. Points are fractions of the canvas, so (0.5, 0.25) lands at (200, 75).
        /// Each pair of neighbouring points is joined by one line, so a stroke with one point draws
        /// nothing. Only the large source is set.
        /// </summary>
        public ImageResource(SketchResource sketch)
        {
            double width = 400;
            double height = 300;

            RenderTargetBitmap bmp = new RenderTargetBitmap(
                (int) width, (int) height, 96, 96, PixelFormats.Pbgra32);

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // background
                drawingContext.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));

                // ColourIndex and WidthIndex index the four-entry tables below, so each must be 0
                // to 3.
                foreach (StrokeLine line in sketch.Strokes)
                {
                    // Draw one continuous line, starting at a point, then ending at a point

                    Pen pen = new Pen(penPalette[line.ColourIndex], penWidths[line.WidthIndex]);

                    for (int i = 1; i < line.Points.Count; i++)
                    {
                        StrokePoint from = line.Points[i - 1];
                        StrokePoint to = line.Points[i];
                        Point startPoint = new Point(from.X * width, from.Y * height);
                        Point endPoint = new Point(to.X * width, to.Y * height);

                        drawingContext.DrawLine(pen, startPoint, endPoint);
                    }
                }
            }
            // Rendering comes after the using block because the drawing is committed only when the
            // DrawingContext is closed.
            bmp.Render(drawingVisual);

            LargeBitmapSource = BitmapFrame.Create(bmp);
            Width = LargeBitmapSource.PixelWidth;
            Height = LargeBitmapSource.PixelHeight;
            SmallBitmapSource = null;
        }

        static readonly Brush[] penPalette = new Brush[] { Brushes.Black, Brushes.Red, Brushes.Green, Brushes.Blue };
        static readonly double[] penWidths = new double[] { 1.0, 2.5, 5, 12.5 };

        /// <summary>
        /// Sets only Index, so Width and Height stay 0 and Description shows "? × ?".
        /// </summary>
        public ImageResource(int resourceIndex)
        {
            Index = resourceIndex;
        }


        /// <summary>
        /// Tries JPEG, PNG, GIF and then BMP, keeping the first decoder that does not throw; a BMP
        /// failure reaches the caller. OnLoad caching reads the whole image while decoding, so the
        /// stream need not stay open afterwards. Only the first frame is kept. storeAsPng is set
        /// only when the PNG decoder succeeds, which later steers GetBitmapImage to PNG.
        /// </summary>
        public ImageResource(int resourceIndex, Stream stream)
        {
            Index = resourceIndex;

            // Each failed decoder may have read from the stream, so it is rewound here and before
            // each fallback decoder; the fallback decoders rely on the stream still being seekable.
            stream.Seek(0, SeekOrigin.Begin);

            BitmapDecoder decoder;

            try
            {
                decoder = new JpegBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            }
            catch (Exception) // error might be 0x88982F50 - "You attempted to open the data as an unsupported image format, or the data is invalid"
            {
                try
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    decoder = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    storeAsPng = true;
                }
                catch (Exception) // error might be 0x88982F50 - "You attempted to open the data as an unsupported image format, or the data is invalid"
                {
                    try
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                        decoder = new GifBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    }
                    catch (Exception) // error might be 0x88982F50 - "You attempted to open the data as an unsupported image format, or the data is invalid"
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                        decoder = new BmpBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    }
                }
            }

            LargeBitmapSource = decoder.Frames[0];

            Width = LargeBitmapSource.PixelWidth;
            Height = LargeBitmapSource.PixelHeight;
            SmallBitmapSource = null;
        }

        /// <summary>
        /// A URI-backed image becomes a new instance on the same URIs that reuses this small bitmap
        /// and fetches the main one. Otherwise the large bitmap, or failing that the small one, is
        /// wrapped directly, and with neither the result is null. No route sets Index on the clone.
        /// </summary>
        public override IResource Clone()
        {
            // http://stackoverflow.com/questions/2014840/async-loading-from-url-with-wpf

            if (ThumbnailUri != null && MainUri != null)
            {   // for an image resource, retain its link, and asynchronously start to download the main bitmap
                // might as well continue downloading smaller one (will be quick) and ignore that eventuality
                ImageResource imageResource = new ImageResource(ThumbnailUri, MainUri);
                // Replaces the thumbnail bitmap the constructor just started loading with the one
                // this instance already holds.
                imageResource.SmallBitmapSource = SmallBitmapSource;

                imageResource.Fetch();
                return imageResource;
            }

            if (LargeBitmapSource != null)
            {   // else keep original scale
                return new ImageResource(LargeBitmapSource);
            }

            if (SmallBitmapSource != null)
            {   // else keep original scale
                return new ImageResource(SmallBitmapSource);
            }

            return null;
        }

        /// <summary>
        /// A given thumbnail is loaded as the small source, the large source waits for Fetch, and
        /// Width and Height come from mainWidth and mainHeight. With only mainUri, the large source
        /// loads at once and its reported pixel size replaces those parameters. With neither URI,
        /// both sources stay null.
        /// </summary>
        public ImageResource(Uri thumbnailUri, Uri mainUri, int mainWidth=0, int mainHeight=0)
        {
            //    http://msdn.microsoft.com/en-us/library/system.windows.media.imaging.bitmapdecoder.isdownloading.aspx
            //    http://social.msdn.microsoft.com/Forums/en-US/wpf/thread/04e51c0a-97a8-46f5-880f-c8d0f0afb7b2   -- (images not as resized as expected)
            //    http://wpf.codeplex.com/discussions/221327                                                        -- (clarifies DecodePixelWidth)
            MainUri = mainUri;
            ThumbnailUri = thumbnailUri;

            if (thumbnailUri != null)
            {
                // download small file ... prefer this if it's available!
                LargeBitmapSource = null;
                SmallBitmapSource = new BitmapImage(thumbnailUri);
            }
            else if (mainUri != null)
            {
                // download large file
                LargeBitmapSource = new BitmapImage(mainUri);

                // to define Width & Height prior to download
                mainWidth = ((BitmapImage)LargeBitmapSource).PixelWidth;
                mainHeight = ((BitmapImage)LargeBitmapSource).PixelHeight;

                SmallBitmapSource = null;
            }

            Width = mainWidth;
            Height = mainHeight;
        }

        /// <summary>
        /// Loads nothing until Fetch. Fetch does not set Width and Height, so they stay 0.
        /// </summary>
        public ImageResource(Uri mainUri)
        {
            MainUri = mainUri;
            ThumbnailUri = null;
            LargeBitmapSource = null;
            SmallBitmapSource = null;
        }

        // Starts downloading the main image unless it is already loaded, then hooks up the download events
        public void Fetch()
        {
            // With no main URI, or a large source already present, only the event hookup runs. It
            // raises DownloadCompleted at once if that source has finished downloading.
            if (MainUri == null || LargeBitmapSource != null)
            {
                InitializeDownloadingEvents();

                return;
            }

            // A ".png" ending, matched case-insensitively, makes GetBitmapImage use its PNG route.
            if (MainUri.ToString().ToLower().EndsWith(".png"))
            {
                storeAsPng = true;
            }

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
            image.UriSource = MainUri;
            image.EndInit();
            LargeBitmapSource = image;

            InitializeDownloadingEvents();
        }

        /// <summary>
        /// A null or frozen source is skipped, since a frozen bitmap cannot be modified. A failed
        /// download clears MainUri and the large source, so reads fall back to the small source and
        /// a later Fetch starts no new download. Completion is forwarded if a download is running,
        /// or raised at once if it already finished, so a subscriber hears either way. Each call
        /// adds new handlers.
        /// </summary>
        void InitializeDownloadingEvents()
        {
            if (LargeBitmapSource == null || LargeBitmapSource.IsFrozen)
            {
                return;
            }

            LargeBitmapSource.DownloadFailed += (sender, e) =>
            {
                MainUri = null;
                LargeBitmapSource = null;

                if (DownloadFailed != null)
                {
                    DownloadFailed(this, EventArgs.Empty);
                }
            };
                
            if (IsDownloading)
            {
                LargeBitmapSource.DownloadCompleted += (sender, e) =>
                {
                    if (DownloadCompleted != null)
                    {
                        DownloadCompleted(this, EventArgs.Empty);
                    }
                };
            }
            else if (IsDownloaded && DownloadCompleted != null)
            {
                DownloadCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Takes the other resource's bitmap references and size; this instance keeps its own URIs,
        /// Index and storeAsPng.
        /// </summary>
        public void Copy(ImageResource other)
        {
            LargeBitmapSource = other.LargeBitmapSource;
            SmallBitmapSource = other.SmallBitmapSource;
            Width = other.Width;
            Height = other.Height;
        }

        /// <summary>
        /// Pixel count plus a fixed 100, so 400×300 gives 120100.
        /// </summary>
        public int StorageSize
        {
            get
            {
                int otherStuff = 100;

                return otherStuff + Width * Height;
            }
        }


        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsDownloaded
        {
            get
            {
                return LargeBitmapSource != null && !LargeBitmapSource.IsDownloading;
            }
        }


        public bool IsDownloading
        {
            get
            {
                return LargeBitmapSource != null && LargeBitmapSource.IsDownloading;
            }
        }


        /// <summary>
        /// Double division: Height 0 gives Infinity, or NaN when Width is also 0, as for an
        /// unloaded resource.
        /// </summary>
        public double AspectRatio
        {
            get
            {
                return (double)Width / Height;
            }
        }

        /// <summary>
        /// Always writes JPEG at the encoder's default quality from whichever source
        /// FullSizeBitmapSource picks, so during a main download the thumbnail is written.
        /// </summary>
        public override void CopyTo(Stream stream)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(FullSizeBitmapSource));
            encoder.Save(stream);
        }

        /// <summary>
        /// Freezes the large source if it can be frozen, otherwise the small one, and records the
        /// choice. FreezeStage None makes FrozenBitmapSource, and so GetWordpadImage, return null.
        /// </summary>
        public void Freeze()
        {
            if (LargeBitmapSource != null && LargeBitmapSource.CanFreeze)
            {
                FreezeStage = ImageResource.FreezeEnum.Large;
                LargeBitmapSource.Freeze();
            }
            else if (SmallBitmapSource != null && SmallBitmapSource.CanFreeze)
            {
                FreezeStage = ImageResource.FreezeEnum.Small;
                SmallBitmapSource.Freeze();
            }
            else 
            {
                FreezeStage = ImageResource.FreezeEnum.None;
            }
        }

        public FreezeEnum FreezeStage = FreezeEnum.None;

        public BitmapSource FrozenBitmapSource
        {
            get
            {
                switch (FreezeStage)
                {
                    case FreezeEnum.Large:
                        return LargeBitmapSource;
                    case FreezeEnum.Small:
                        return SmallBitmapSource;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Returns the small source while the main image is downloading or absent, else the large
        /// one. If reading bitmap state throws InvalidOperationException, as a WPF object does off
        /// its owning thread, the frozen source, usable from any thread, is returned instead.
        /// </summary>
        public BitmapSource FullSizeBitmapSource
        {
            get
            {
                try
                {
                    if (IsDownloading || LargeBitmapSource == null)
                    {
                        return SmallBitmapSource;
                    }
                    else
                    {
                        return LargeBitmapSource;
                    }
                }
                catch (InvalidOperationException)
                {
                    return FrozenBitmapSource;
                }
            }
        }

        public override BitmapSource ThumbnailBitmapSource
        {
            get
            {
                try
                {
                    if (SmallBitmapSource == null)
                    {
                        return LargeBitmapSource;
                    }
                    else
                    {
                        return SmallBitmapSource;
                    }
                }
                catch (InvalidOperationException)
                {                    
                    return FrozenBitmapSource;
                }
            }
        }

        public BitmapSource SmallBitmapSource { get; private set; }

        public BitmapSource LargeBitmapSource { get; private set; }

        public Uri ThumbnailUri { get; private set; }

        public Uri MainUri { get; private set; }

        public double Margin { get; set; }

        public override String Description
        {
            get
            {
                if (Width == 0 || Height == 0)
                {
                    return "? × ?";
                }
                else
                {
                    return Width + " × " + Height;
                }
            }
        }

        private const int jpegQuality = 80;
        private const string webgameJpegImageHeader = "data:image/jpeg;base64,";
        private const string webgamePngImageHeader = "data:image/png;base64,";

        private bool storeAsPng;

        /// <summary>
        /// Public delegate fields, so assigning one replaces any handlers already attached instead
        /// of adding to them.
        /// </summary>
        public EventHandler DownloadCompleted;
        
        public EventHandler DownloadFailed;

        //Stores last object to prevent multiple conversions
        private Wp2Image wp2Image = null;
        private BitmapSource wp2Source = null;
        private int wp2MaxHeight;
        private int wp2MaxWidth;
        private int wp2MaxPacketCount;

        // Interface

        public Wp2Image GetWordpadImage(int maxWidth, int maxHeight, int maxPacketCount)
        {
            // The cache is reused only when the frozen source is the same object and all three
            // limits match; a new Freeze or any changed limit triggers a fresh conversion.
            if (wp2Image != null &&
                wp2Source == FrozenBitmapSource &&
                wp2MaxHeight == maxHeight &&
                wp2MaxWidth == maxWidth &&
                wp2MaxPacketCount == maxPacketCount)
            {
                return wp2Image;
            }

            if (FrozenBitmapSource == null)
            {
                return null;
            }

            wp2Source = FrozenBitmapSource;
            wp2MaxHeight = maxHeight;
            wp2MaxWidth = maxWidth;
            wp2MaxPacketCount = maxPacketCount;

            wp2Image = ImageHelper.GetWp2Image(FrozenBitmapSource, maxWidth, maxHeight, maxPacketCount, 0);

            return wp2Image;
        }


        /// <summary>
        /// Picks a source, scales it to fit and returns a data URI in JPEG or PNG, whichever is
        /// smaller, with JPEG on a tie. The small source wins if it already reaches either limit: a
        /// 200×150 thumbnail with limits 100×300 qualifies because 100 ≤ 200. Otherwise the large
        /// source is used, then the small one, and with neither the result is empty.
        /// </summary>
        public String GetWebgameImage(int maxWidth, int maxHeight)
        {
            BitmapSource source;

            if (SmallBitmapSource != null && (maxWidth <= SmallBitmapSource.PixelWidth || maxHeight <= SmallBitmapSource.PixelHeight))
            {
                source = SmallBitmapSource;
            }
            else if (LargeBitmapSource != null)
            {
                source = LargeBitmapSource;
            }
            else if (SmallBitmapSource != null)
            {   // shouldn't have to come here, but full-size download may be in progress
                source = SmallBitmapSource;
            }
            else
            {
                return String.Empty;
            }

            BitmapSource newBitmapSource = Resize(source, maxWidth, maxHeight);

            String result;

            // Encode in .jpeg, and in .png, using whichever is the smallest encoding
            JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
            jpegEncoder.Frames.Add(BitmapFrame.Create(newBitmapSource));

            byte[] jpegBytes;
            using (MemoryStream ms = new MemoryStream())
            {
                jpegEncoder.Save(ms);
                jpegBytes = ms.ToArray();
            }

            PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(newBitmapSource));

            byte[] pngBytes;
            using (MemoryStream ms = new MemoryStream())
            {
                pngEncoder.Save(ms);
                pngBytes = ms.ToArray();
            }

            if (pngBytes.Length < jpegBytes.Length)
            {
                result = webgamePngImageHeader + Convert.ToBase64String(pngBytes);
            }
            else
            {
                result = webgameJpegImageHeader + Convert.ToBase64String(jpegBytes);
            }

            return result;
        }


        /// <summary>
        /// Converts the full-size source by the PNG route when storeAsPng was set by PNG decoding
        /// or a ".png" main URI, and by the default route otherwise.
        /// </summary>
        public object GetBitmapImage()
        {
            if (FullSizeBitmapSource == null)
            {
                return null;
            }
            
            if (storeAsPng)
            {
                return FullSizeBitmapSource.ToBitmapImageUsingPng();
            }
            else
            {
                return FullSizeBitmapSource.ToBitmapImage();
            }
        }

        /// <summary>
        /// Scales uniformly by the smaller limit ratio so both limits hold, and never enlarges. For
        /// 800×600 into 400×400 the ratios are 0.5 and about 0.67, so 0.5 gives 400×300. A ratio of
        /// 1 or more returns the source unchanged.
        /// </summary>
        private BitmapSource Resize(BitmapSource source, int maxWidth, int maxHeight)
        {
            // https://social.msdn.microsoft.com/Forums/en-US/62ee1135-4f30-4aa2-acc5-6044e5180c3a/scaling-bitmapsources?forum=wpf
            double xRatio = (double)maxWidth / source.PixelWidth;
            double yRatio = (double)maxHeight / source.PixelHeight;

            // The image should fit within both limits
            double compressionRatio = Math.Min(xRatio, yRatio);

            if (compressionRatio >= 1)
            {   // no need to try to resize the image
                return source;
            }

            ScaleTransform scale = new ScaleTransform
            {
                ScaleX = compressionRatio,
                ScaleY = compressionRatio
            };
            TransformedBitmap transformedBitmap = new TransformedBitmap();
            transformedBitmap.BeginInit();
            transformedBitmap.Source = source;
            transformedBitmap.Transform = scale;
            transformedBitmap.EndInit();

            return transformedBitmap;
        }
    }
}
