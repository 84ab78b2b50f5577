/*
 * Base for renderers that measure their content, then draw it into a DrawingContext. Measure sets
 * InternalWidth and InternalHeight, and OffsetX and OffsetY centre that box within FinalSize.
 * GetWp2ImageResource lazily creates one image resource per renderer, which re-measures Data at
 * four times the requested size and turns the subclass's bitmap into a cached Wp2Image.
 * MeasureOnBackground runs Measure on a worker thread and reports the result through a callback.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.View.Toolbox.Threading;

namespace MILATOR.Wordwall.View.Play.Rendering
{
    public abstract class Renderer
    {
        #region Fields 

        /// <summary>
        /// Created on first request and reused after that.
        /// </summary>
        private RendererWp2ImageResource rendererWp2ImageResource ;

        #endregion
        

        #region Public Methods and Operators

        public abstract void Render(DrawingContext context);

        #endregion



        #region Public Properties

        /// <summary>
        /// Content the image resource passes to Measure.
        /// </summary>
        public string Data { get; set; }

        #endregion


        #region Public Methods and Operators

        public IWp2ImageResource GetWp2ImageResource()
        {
            if (rendererWp2ImageResource == null)
            {
                rendererWp2ImageResource = new RendererWp2ImageResource(this);
            }

            return rendererWp2ImageResource;
        }

        public abstract bool Measure(string data, int? cursorPosition, TileShapeEnum shape, FontFamily fontFamily, Brush brush, Brush stroke, double maxFontSize, TextAlignment alignment);

        #endregion


        #region Properties

        public Size FinalSize { get; set; }

        public Size AvailableSize { get; set; }

        /// <summary>
        /// Half the spare width, e.g. FinalSize width 200 and InternalWidth 80 give 60; it is
        /// negative when the content is wider.
        /// </summary>
        protected double OffsetX
        {
            get
            {
                return (this.FinalSize.Width - this.InternalWidth) / 2;
            }
        }

        protected double OffsetY
        {
            get
            {
                return (this.FinalSize.Height - this.InternalHeight) / 2;
            }
        }

        public double InternalWidth { get; protected set; }

        public double InternalHeight { get; protected set; }

        #endregion

        #region Methods
        /// <summary>
        /// Subclasses return the bitmap to convert; null makes the image resource return null.
        /// </summary>
        protected virtual BitmapSource GetBitmapSource()
        {
            return null;
        }
        #endregion



        #region Methods

        /// <summary>
        /// The callback runs inside the worker's Execute handler, not on the calling thread.
        /// </summary>
        public void MeasureOnBackground(string data, int? cursorPosition, TileShapeEnum shape, FontFamily fontFamily, Brush brush, Brush stroke, double maxFontSize, TextAlignment alignment,MeasureUpdated callback)
        {
            this.measureCallback = callback;

            var thread = new ThreadManager(ThreadEnum.SingleWorkerSTA, 0, 1);
            thread.Execute += (s, e) =>
            {
                bool response = Measure(data, cursorPosition, shape, fontFamily, brush, stroke, maxFontSize, alignment);

                callback(response);
            };
            thread.Start(System.Threading.ThreadPriority.Normal);


        }

        #endregion



        #region Classes

        protected class RendererWp2ImageResource : IWp2ImageResource
        {
            #region Constants

            private const double scaleLimit = 0.25d;


            #endregion


            #region Fields

            private Wp2Image wp2Image;

            private Renderer renderer;


            private int width;
            private int height;
            private int packetCount;

            #endregion


            public RendererWp2ImageResource(Renderer renderer)
            {
                this.renderer = renderer;
            }

            #region Public Methods and Operators

            public Wp2Image GetWordpadImage(int maxWidth, int maxHeight, int maxPacketCount)
            {
                // Rebuilds when nothing is cached or an argument differs from the stored width,
                // height or packet count.
                if (wp2Image == null || maxWidth != width || maxHeight != height || maxPacketCount != packetCount)
                {
                    // Measures at four times the requested size with fixed settings: 96 maximum
                    // font size, white brush, centred.
                    renderer.AvailableSize = renderer.FinalSize = new Size((maxWidth) * 4, (maxHeight) * 4);
                    renderer.Measure(renderer.Data, null, TileShapeEnum.Landscape, null, Brushes.White, null, 96, TextAlignment.Center);
                

                var bitmapSource = renderer.GetBitmapSource();

                    // A null bitmap clears the cache so the next call tries again.
                    if (bitmapSource == null)
                    {
                        wp2Image = null;
                        return null;
                    }

                var horizontalScale = (maxWidth / renderer.InternalWidth);
                var verticalScale = (maxHeight / renderer.InternalHeight);
                // The scale at which the measured content fits the requested box.
                var scale = System.Math.Min(horizontalScale, verticalScale);


                // Output never exceeds the request. For 100x50 requested and 400x400 measured,
                // scale is 0.125, newScale is 1 and the result is 100x50; for a scale of 0.5,
                // newScale is 0.5 and the result is 50x25.
                var newScale = scaleLimit / System.Math.Max(scaleLimit, scale);

                width = (int)(newScale * maxWidth);
                height = (int)(newScale * maxHeight);
                packetCount = maxPacketCount;

                wp2Image = ImageHelper.GetWp2Image(bitmapSource, width, height, packetCount);
                }

                return wp2Image;
            }


            #endregion
        }

        #endregion

        /// <summary>
        /// Receives the value returned by Measure.
        /// </summary>
        public delegate void MeasureUpdated(bool response);

        private MeasureUpdated measureCallback;

    }
}
