/*
 * One-way binding converter that turns a theme name into an absolute pack URI for that theme's
 * JPEG thumbnail in the application assembly.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    public class ThemeThumbnailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is cast to string, so a non-string value throws; e.g. "Classic" gives
            // ".../Images/Themes/Classic.jpg".
            var str = "pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/Themes/" + (string)value + ".jpg";
            return new Uri(str, UriKind.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so this converter only suits one-way bindings.
            throw new NotImplementedException();
        }
    }
}
