using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    /// <summary>
    /// Button with a bindable IsPositiveContrast flag that styles can use to switch colours for
    /// light or dark backgrounds.
    /// </summary>
    public class MenuButton : Button
    {
        // Using a DependencyProperty as the backing store for IsPositiveContrast.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsPositiveContrastProperty =
            DependencyProperty.Register("IsPositiveContrast", typeof(bool), typeof(MenuButton));

        public bool IsPositiveContrast
        {
            get { return (bool)GetValue(IsPositiveContrastProperty); }
            set { SetValue(IsPositiveContrastProperty, value); }
        }

    }
    /// <summary>
    /// TextBlock carrying the same IsPositiveContrast flag as MenuButton, for use by styles.
    /// </summary>
    public class MenuTextBlock : TextBlock
    {
        // Using a DependencyProperty as the backing store for IsPositiveContrast.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsPositiveContrastProperty =
            DependencyProperty.Register("IsPositiveContrast", typeof(bool), typeof(MenuTextBlock));

        public bool IsPositiveContrast
        {
            get { return (bool)GetValue(IsPositiveContrastProperty); }
            set { SetValue(IsPositiveContrastProperty, value); }
        }
    }
}
