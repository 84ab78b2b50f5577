/*
 * Places children at explicit positions instead of flowing them: each PositionControl child is put
 * at its own CurrentPosition with its measured size.
 */
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels
{
    public abstract class PositionPanel : ScalePanel
    {
        // *** SYSTEM ***

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in Children)
            {
                if (child != null)
                {
                    // Infinite space lets each child report its natural size, which
                    // ArrangeOverride then uses as DesiredSize.
                    child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                }
            }

            // Reporting zero means the panel asks its parent for no space of its own.
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children)
            {
                // Children that are not PositionControl are measured but not arranged here.
                if (!(child is PositionControl)) continue;
                var positionControl = (PositionControl)child;
                
                child.Arrange(new Rect(positionControl.CurrentPosition, positionControl.DesiredSize));
            }

            return finalSize;
        }
    }
}
