/*
 * Turns an integer into a pack URI for one of four tick images, in the same colour order as the
 * cross converter, so equal values give matching colours.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace MILATOR.Wordwall.View.Play.Themes.Whiteboard
{
    public class WhiteboardTickConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-int value makes the cast throw; 7 % 4 = 3 picks the green tick.
            switch ((int)value % 4)
            {
                case 0:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardBlackTick.png");
                case 1:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardBlueTick.png");
                case 2:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardRedTick.png");
                case 3:
                    return new Uri("pack://application:,,,/Themes.Whiteboard;component/Resources/whiteboardGreenTick.png");
                // Only negative values land here, since their remainder is negative, for example
                // -5 % 4 = -1, which gives null.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is not supported, so any two-way binding fails here.
            throw new NotSupportedException();
        }
    }
}
