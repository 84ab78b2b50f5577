using System.Windows;
using System.Windows.Media;
using MILATOR.Wordwall.Core.ObjectDatas.Image;

namespace MILATOR.Wordwall.View.Play.Controls
{
    /// <summary>
    /// A picture of a game; its template shows ImageContent.
    /// </summary>
    public class ImageControl : ObjectControl
    {
        /// <summary>
        /// A data object without an image leaves ImageContent null. The "as" cast also gives null
        /// when the bitmap is not an ImageSource.
        /// </summary>
        public ImageControl(ImageData data)
            : base(data)
        {
            if (data.Image != null)
            {
                ImageContent = data.Image.GetBitmapImage() as ImageSource;
            }
        }

        public static readonly DependencyProperty ImageContentProperty =
            DependencyProperty.Register("ImageContent", typeof(ImageSource), typeof(ImageControl));

        public ImageSource ImageContent
        {
            get { return (ImageSource)GetValue(ImageContentProperty); }
            set { SetValue(ImageContentProperty, value); }
        }
    }
}
