using System.Windows;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels
{
    /// <summary>
    /// Holds the objects being dragged, above all others, each at its current position.
    /// </summary>
    public class DragPanel : ScalePanel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in Children)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }

            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children)
            {
                var control = child as PositionControl;
                Point position = control != null ? control.CurrentPosition : new Point(0, 0);
                var element = child as FrameworkElement;

                // Sized controls keep their size; the others take what they asked for.
                if (element != null && !double.IsNaN(element.Width) && !double.IsNaN(element.Height))
                {
                    child.Arrange(new Rect(position, new Size(element.Width, element.Height)));
                }
                else
                {
                    child.Arrange(new Rect(position, child.DesiredSize));
                }
            }

            return finalSize;
        }
    }
}
