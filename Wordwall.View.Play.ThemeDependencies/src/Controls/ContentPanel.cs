/*
 * Lays out one image and one DisplayText in a fixed area, choosing between text only, image only,
 * or both. Each arrange pass finds the two controls among the first two children, with the image
 * possibly inside a Border. It judges emptiness by the image source and by the text with any tags
 * stripped, then sizes and places both controls. With both present, IsHorizontal puts the image
 * left of the text, capped at half the width; otherwise the image sits centred above the text,
 * leaving at least MinTextHeight below it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class ContentPanel : Panel
    {
        public Boolean IsHorizontal { get; set; }
        public Double MinTextHeight { get; set; }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Any exception during layout, such as fewer than two children or a missing image or
            // text control, is caught and ignored, and the panel still reports arrangeSize.
            try
            {
                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);

                // The image and the text are accepted in either order among the first two
                // children.
                Image image = Children[0] is Image ? Children[0] as Image : Children[1] as Image;
                Border border = Children[0] is Border ? Children[0] as Border : Children[1] as Border;
                // When the image sits inside a Border, the later sizing and Arrange calls go to
                // that inner image, not to the Border.
                if (border != null) { image = border.Child as Image; }
                DisplayText text = Children[1] is DisplayText ? (Children[1] as DisplayText) : (Children[0] as DisplayText);

                String textstring = text.Text;

                // Check if textstring is wordwall xml.
                if (RendererHelper.IsValidWordwallXml(textstring))
                {
                    // If so, strip the XML to only plain-text
                    textstring = textstring.StripTags();
                }
                Boolean hasImage = (image.Source != null);
                // Markup alone counts as no text, because the tags were stripped before this
                // check.
                Boolean hasText = !String.IsNullOrWhiteSpace(textstring);
                if (!hasImage && !hasText)
                {
                    image.Visibility = Visibility.Hidden;
                    text.Visibility = Visibility.Hidden;
                    return arrangeSize; ;
                }

                if (hasText && !hasImage)
                {
                    // Text-only case: the text keeps a 20-unit margin on every side, so in a 200
                    // by 100 area its own size is 160 by 60.
                    Double textMargin = 20;
                    image.Visibility = Visibility.Hidden;
                    text.Visibility = Visibility.Visible;
                    text.Margin = new Thickness(textMargin);
                    text.Width = arrangeSize.Width - (2 * textMargin);
                    text.Height = arrangeSize.Height - (2 * textMargin);
                    text.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
                    return arrangeSize;
                }
                if (hasImage && !hasText)
                {
                    // Image-only case: the hidden text is still given a 5-unit margin and a size,
                    // and only the image is arranged, over the whole area.
                    Double imageMargin = 5;
                    text.Visibility = Visibility.Hidden;
                    text.Margin = new Thickness(imageMargin);
                    text.Width = arrangeSize.Width - (2 * imageMargin);
                    text.Height = arrangeSize.Height - (2 * imageMargin);
                    image.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
                    return arrangeSize;
                }

                image.Margin = new Thickness(5);
                text.Margin = new Thickness(10, 5, 10, 10);
                image.Visibility = Visibility.Visible;
                text.Visibility = Visibility.Visible;

                // Horizontal: the image may use at most half the width. In a 400 by 100 area the
                // cap ratio is 200 / 100 = 2; a 300 by 100 source (aspect 3) is wider than that,
                // so it gets width 200 and height 66.7, centred at y 16.7, while a square source
                // gets width 100 and height 100. The text fills the area to the right of the
                // image.
                if (IsHorizontal == true)
                {
                    /// ArrangeHorizontal 
                    Double maximumAllowedArea = arrangeSize.Width / 2;
                    Double maximumAllowedAreaRatio = maximumAllowedArea / arrangeSize.Height;
                    Double aspectRatio = image.Source.Width / image.Source.Height;
                    Double maximumImageWidth;
                    if (aspectRatio > maximumAllowedAreaRatio)
                    {
                        maximumImageWidth = maximumAllowedArea;
                    }
                    else
                    {
                        maximumImageWidth = arrangeSize.Height * aspectRatio;
                    }
                    Double maximumImageHeight = maximumImageWidth / aspectRatio;
                    // Set the Image width/height
                    image.Width = maximumImageWidth;
                    image.Height = maximumImageHeight;
                    // Set the image to the Max allowed area (Width,Height)
                    image.Stretch = Stretch.Uniform;
                    text.Height = arrangeSize.Height - 15;
                    // The text's own width leaves 20 units beyond the image width, while its
                    // arrange slot spans all of the remaining width.
                    text.Width = arrangeSize.Width - (maximumImageWidth) - 20;
                    image.Arrange(new Rect(0, (arrangeSize.Height - maximumImageHeight) / 2, maximumImageWidth, maximumImageHeight));
                    text.Arrange(new Rect(maximumImageWidth, 0, (arrangeSize.Width - maximumImageWidth), arrangeSize.Height));
                }
                else
                {
                    /// ArrangeVertical
                    Double maximumAllowedWidth = arrangeSize.Height - MinTextHeight;
                    // Vertical: maximumAllowedWidth is really the tallest the image may be, the
                    // height minus MinTextHeight, and this ratio is the area's width over it. In a
                    // 200 by 300 area with MinTextHeight 100, the limit is 200 and the ratio 1; a
                    // source of aspect 2 is bound by width, giving height 100 and width 200, while
                    // aspect 0.5 is bound by height, giving height 200 and width 100, centred at x
                    // 50. The text takes the strip below the image.
                    Double maximumAllowedWidthRatio = arrangeSize.Width / maximumAllowedWidth;
                    Double aspectRatio = image.Source.Width / image.Source.Height;
                    Double maximumImageHeight;
                    if (aspectRatio > maximumAllowedWidthRatio)
                    {
                        maximumImageHeight = arrangeSize.Width / aspectRatio;
                    }
                    else
                    {
                        maximumImageHeight = maximumAllowedWidth;
                    }
                    Double maximumImageWidth = maximumImageHeight * aspectRatio;

                    // Set the Image width/height
                    image.Width = maximumImageWidth;
                    image.Height = maximumImageHeight;
                    // Set the image to the Max allowed area (Width,Height)
                    image.Stretch = Stretch.Uniform;

                    text.Height = arrangeSize.Height - maximumImageHeight - 15;
                    text.Width = arrangeSize.Width - 20;
                    image.Arrange(new Rect((arrangeSize.Width - maximumImageWidth) / 2, 0, image.Width, image.Height));
                    text.Arrange(new Rect(0, maximumImageHeight, arrangeSize.Width, arrangeSize.Height - maximumImageHeight));
                }
            }
            catch (Exception) // We don't need to do anything as this is just a ContentPanel.
            {
            }

            return arrangeSize;
        }
    }
}
