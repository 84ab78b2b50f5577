/*
 * Turns an integer into a pack URI for one of four cross images in the Themes.Whiteboard assembly,
 * cycling black, blue, red, green as the value rises.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace MILATOR.Wordwall.View.Play.Themes.Whiteboard
{
    public class WhiteboardCrossConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int or the cast throws; for example, 6 % 4 = 2 selects
            // red.
            switch ((int)value % 4)
            {
                case 0:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardBlackCross.png");
                case 1:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardBlueCross.png");
                case 2:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardRedCross.png");
                case 3:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardGreenCross.png");
                // Reached only for negative input, because C# keeps the dividend's sign: -1 % 4 is
                // -1, so null is returned.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always throws, so the binding can only run one way, from source to target.
            throw new NotSupportedException();
        }
    }
}
