/*
 * Value converters for binding news items in XAML. Two of them map a NewsPositionEnum to the grid
 * row and column that hold the news image, and the third turns a URL string into a Uri. Together
 * the row and column pick a cell around the text. For example, Left gives row 3, column 0; Top
 * gives row 2, column 1; and ImageOnly gives row 3, column 2. All three converters are one-way,
 * and their ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MILATOR.Wordwall.Services;

namespace MILATOR.Wordwall.View.Edit.Community
{
    class NewsImageRowConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed NewsPositionEnum; a null or a value of another type makes the
        /// cast throw before the switch is reached.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converts a news position into a grid row: Top gives 2, Left and ImageOnly give 3,
            // Right and Bottom give 4. Any other value throws.
            var position = (NewsPositionEnum) value;
            switch (position)
            {
                case NewsPositionEnum.Top:
                    return 2;
                case NewsPositionEnum.Left:
                case NewsPositionEnum.ImageOnly:
                    return 3;
                case NewsPositionEnum.Right:
                case NewsPositionEnum.Bottom:
                    return 4;
                default:
                    throw new NotImplementedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public NewsImageRowConverter()
        {
        }
    }

    internal class NewsImageColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converts a news position into a grid column: Left gives 0, Top, Right and Bottom
            // give 1, ImageOnly gives 2. Any other value throws.
            var position = (NewsPositionEnum)value;
            switch (position)
            {
                case NewsPositionEnum.Left:
                    return 0;
                case NewsPositionEnum.Top:
                case NewsPositionEnum.Right:
                case NewsPositionEnum.Bottom:
                    return 1;
                case NewsPositionEnum.ImageOnly:
                    return 2;
                default:
                    throw new NotImplementedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public NewsImageColumnConverter()
        {
        }
    }


    class NewsUrlConverter : IValueConverter
    {
        /// <summary>
        /// A null, empty or whitespace string such as "  " gives null, so the binding gets no Uri.
        /// Any other text must be an absolute URI, because new Uri(s) throws on relative or
        /// malformed text. A non-string value fails the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = (string) value;
            if (string.IsNullOrWhiteSpace(s))
                return null;
            return new Uri(s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
