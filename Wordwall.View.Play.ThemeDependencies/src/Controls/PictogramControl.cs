using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// A bar drawn as a column of pictures, one per unit of Value.
    /// </summary>
    public class PictogramControl : BarControl
    {
        public PictogramControl(PictogramData data)
            : base(data)
        {
            RenderImage();
        }

        public static readonly DependencyProperty ImageContentProperty =
            DependencyProperty.Register("ImageContent", typeof(ImageSource), typeof(PictogramControl));

        public ImageSource ImageContent
        {
            get { return (ImageSource)GetValue(ImageContentProperty); }
            set { SetValue(ImageContentProperty, value); }
        }

        public static readonly DependencyProperty PictureBrushProperty =
            DependencyProperty.Register("PictureBrush", typeof(Brush), typeof(PictogramControl));

        /// <summary>
        /// A brush that repeats the picture once per unit, for the template to fill the bar with.
        /// </summary>
        public Brush PictureBrush
        {
            get { return (Brush)GetValue(PictureBrushProperty); }
            set { SetValue(PictureBrushProperty, value); }
        }

        /// <summary>
        /// Builds the picture brush again for the current value.
        /// </summary>
        public void RenderImage()
        {
            PictogramData data = (PictogramData)ObjectData;
            ImageContent = data.Image == null ? null : data.Image.GetBitmapImage() as ImageSource;
            if (ImageContent == null || Value <= 0)
            {
                PictureBrush = null;
                return;
            }
            PictureBrush = new ImageBrush(ImageContent)
            {
                TileMode = TileMode.Tile,
                Stretch = Stretch.Uniform,
                ViewportUnits = BrushMappingMode.RelativeToBoundingBox,
                Viewport = new Rect(0, 0, 1, 1 / Value),
            };
        }
    }
}
