/*
 * Blocks Tab and the arrow keys in both the tunnelling and bubbling key-down handlers, so this
 * ScrollViewer neither scrolls nor moves focus with them. All other keys go to the base behaviour.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace MILATOR.Wordwall.View.Play
{
    public class NoCursorScrollViewer : ScrollViewer
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key ==  Key.Tab || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Marking the preview event handled also keeps the bubbling KeyDown from reaching
            // ordinary handlers for these keys.
            if (e.Key == Key.Tab || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }
    }
}
