using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Containers
{
    /// <summary>
    /// Lays out tiles in the order they were added inside a rectangle: along a line in the
    /// orientation's direction, wrapping to the next line when the line is full.
    /// </summary>
    internal class WrapContainer
    {
        private readonly double width;
        private readonly double height;
        private readonly double padding;
        private readonly ContainerOrientation orientation;
        private readonly double itemGap;
        private readonly double lineGap;
        private readonly List<TileControl> controls = new List<TileControl>();
        private readonly HashSet<TileControl> hiddenControls = new HashSet<TileControl>();
        private Point position;

        /// <param name="width">The width of the container.</param>
        /// <param name="height">The height of the container.</param>
        /// <param name="padding">The space kept free inside each edge.</param>
        /// <param name="orientation">The direction in which a line is filled.</param>
        /// <param name="itemGap">The space between tiles on a line.</param>
        /// <param name="lineGap">The space between lines.</param>
        public WrapContainer(double width, double height, double padding, ContainerOrientation orientation, double itemGap, double lineGap = 0)
        {
            this.width = width;
            this.height = height;
            this.padding = padding;
            this.orientation = orientation;
            this.itemGap = itemGap;
            this.lineGap = lineGap;
            ShowObjectsOutsideBoundaries = true;
        }

        /// <summary>
        /// When false, tiles that do not fit inside the container are hidden until they fit again.
        /// </summary>
        public bool ShowObjectsOutsideBoundaries { get; set; }

        /// <summary>
        /// Adds the tile at the end, unless it is already held.
        /// </summary>
        public void AddControl(TileControl control)
        {
            if (!controls.Contains(control))
                controls.Add(control);
        }

        public void RemoveControl(TileControl control)
        {
            controls.Remove(control);
            Unhide(control);
        }

        /// <summary>
        /// Puts a held tile last.
        /// </summary>
        public void MoveToEnd(TileControl control)
        {
            if (controls.Remove(control))
                controls.Add(control);
        }

        /// <summary>
        /// Sets the container's top-left corner.
        /// </summary>
        public void UpdatePosition(Point position)
        {
            this.position = position;
        }

        /// <summary>
        /// Gives each tile its target position.
        /// </summary>
        public void TargetControls()
        {
            bool horizontal = orientation == ContainerOrientation.Horizontal;
            double lineLength = (horizontal ? width : height) - 2 * padding;
            double crossLength = (horizontal ? height : width) - 2 * padding;
            double along = 0;
            double across = 0;
            double lineThickness = 0;

            foreach (TileControl control in controls)
            {
                Size size = GetSize(control);
                double length = horizontal ? size.Width : size.Height;
                double thickness = horizontal ? size.Height : size.Width;

                // A tile that does not fit on a started line starts the next one.
                if (along > 0 && along + length > lineLength)
                {
                    along = 0;
                    across += lineThickness + lineGap;
                    lineThickness = 0;
                }

                control.TargetPosition = horizontal
                    ? new Point(position.X + padding + along, position.Y + padding + across)
                    : new Point(position.X + padding + across, position.Y + padding + along);

                if (!ShowObjectsOutsideBoundaries && across + thickness > crossLength)
                {
                    if (control.Visibility == Visibility.Visible)
                    {
                        control.Visibility = Visibility.Hidden;
                        hiddenControls.Add(control);
                    }
                }
                else
                {
                    Unhide(control);
                }

                along += length + itemGap;
                if (thickness > lineThickness)
                    lineThickness = thickness;
            }
        }

        private void Unhide(TileControl control)
        {
            if (hiddenControls.Remove(control))
                control.Visibility = Visibility.Visible;
        }

        private static Size GetSize(FrameworkElement control)
        {
            double w = double.IsNaN(control.Width) ? control.DesiredSize.Width : control.Width;
            double h = double.IsNaN(control.Height) ? control.DesiredSize.Height : control.Height;
            return new Size(w, h);
        }
    }
}
