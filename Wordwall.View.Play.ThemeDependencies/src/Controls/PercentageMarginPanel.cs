/*
 * Shrinks every child by a percentage margin on each side while still offering it the full area.
 */
using System.Linq;

using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Play.Controls
{
    public class PercentageMarginPanel : Panel
    {
        public double MarginSize { private get; set; }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // MarginSize is a percentage per side: 10 gives a multiplier of 0.2, so each child is
            // sized to 80% of the width and height.
            var marginMultiplier = 2 * (MarginSize / 100.0);
            foreach (var child in Children.Cast<FrameworkElement>())
            {
                child.Width = arrangeSize.Width * (1 - marginMultiplier);
                child.Height = arrangeSize.Height * (1 - marginMultiplier);
                child.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
            }
            return arrangeSize;
        }
    }
}
