/*
 * Lays out Viewbox children in one horizontal row, one every singleObjectWidth, shifted by a
 * shared offset that drags change. A ThreadManager callback dispatched to the main thread keeps
 * easing the row back into view while it is not dragged, carries momentum after a release, and
 * slides each child toward its slot so that removals animate. Touch records the drag position and
 * velocity. ArrangeOverride places the children and stores totalWidth, which the callback reads on
 * its next pass.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.View.Toolbox.Threading;

#endregion

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    class TileScroller : Panel
    {
        #region Constants

        /// <summary>
        /// Width of the band at each edge that the callback uses to decide whether the row needs
        /// centering or pulling back.
        /// </summary>
        private const Double margin = 96;
        private const Double velocityThreshold = 0.01;
        private const Double snapThreshold = 0.01;
        /// <summary>
        /// Fraction of the remaining gap closed on each pass. At 0.01, a 200 pixel gap shrinks by 2
        /// pixels on the first pass.
        /// </summary>
        private const Double groupElasticConstant = 0.01;
        private const Double childElasticConstant = 0.05;
        /// <summary>
        /// Velocity is multiplied by this on each pass, so a 10 pixel step drops below
        /// velocityThreshold after about 342 passes.
        /// </summary>
        private const Double velocityDecay = 0.98;
        private const Double singleObjectWidth = 112;

        #endregion

        #region Fields

        private Double velocity;
        private Double offset;
        /// <summary>
        /// Null while no press is active. Touch uses it to work out the velocity of each move.
        /// </summary>
        private Double? lastTouchPosition;

        private Double totalWidth;

        #endregion

        public TileScroller()
        {
            this.ClipToBounds = true;

            this.PreviewMouseMove += this.OnMouseMove;
            this.PreviewMouseDown += this.OnMouseDown;
            this.PreviewMouseUp += this.OnMouseUp;

            ThreadManager renderThread = new ThreadManager(ThreadEnum.DispatchToMain, 20);
            renderThread.Execute += (s, e) =>
                {
                    // Holding the left button inside the panel counts as dragging and suspends the
                    // elastic pull. The Y > 0 check excludes points above the panel.
                    Boolean dragging = Mouse.LeftButton == MouseButtonState.Pressed && Mouse.GetPosition(this).Y > 0;
                    Double oldOffset = this.offset;

                    if (this.ActualWidth != 0 && !dragging)
                    {
                        Double x1 = this.offset;
                        Double x2 = this.offset + this.totalWidth;

                        // When the row is narrower than the panel minus margin, it eases toward
                        // the centre. For example, an ActualWidth of 800 and a totalWidth of 336
                        // give a target offset of 232.
                        if (this.totalWidth < this.ActualWidth - margin)
                        {
                            Double newOffset = (this.ActualWidth - this.totalWidth) / 2;

                            this.offset += (newOffset - this.offset) * groupElasticConstant;
                            this.velocity = 0;
                        }
                        else if (x2 > this.ActualWidth - margin && x1 > margin)
                        {
                            // The left end is more than margin inside the panel, so the right end
                            // is pulled toward the panel's right edge.
                            this.offset += (this.ActualWidth - x2) * groupElasticConstant;
                            this.velocity = 0;
                        }
                        else if (x1 < margin && x2 < this.ActualWidth - margin)
                        {
                            // The right end is inside the band and the left end is past margin, so
                            // the left end is pulled toward zero.
                            this.offset += (-x1) * groupElasticConstant;
                            this.velocity = 0;
                        }
                    }

                    this.velocity *= velocityDecay;
                    // Momentum applies only after release. While the button is pressed, Touch
                    // moves offset directly.
                    if (this.lastTouchPosition == null && this.velocity != 0)
                    {
                        this.offset += this.velocity;
                        if (Math.Abs(this.velocity) < velocityThreshold) this.velocity = 0;
                    }

                    Double offs = 0;
                    foreach (Viewbox child in this.Children)
                    {
                        if (child.Tag == null) child.Tag = offs;
                        else
                        {
                            // Each child's stored position closes 5% of the gap to its slot per
                            // pass. For a 112 pixel gap the first step is 5.6 pixels.
                            Double diffX = (offs - (Double)child.Tag) * childElasticConstant;
                            if (diffX != 0)
                            {
                                if (Math.Abs(diffX) < snapThreshold) child.Tag = offs;
                                else child.Tag = (Double)child.Tag + diffX;
                                // Forces the re-arrange below while any child is still moving,
                                // even if offset did not change.
                                oldOffset = Double.MaxValue;
                            }
                        }

                        offs += singleObjectWidth;
                    }

                    if (this.offset != oldOffset) this.InvalidateArrange();
                };
            renderThread.Start(System.Threading.ThreadPriority.Normal);
        }

        private void OnMouseUp(Object sender, MouseButtonEventArgs e)
        {
            this.Touch(null);
            this.ReleaseMouseCapture();
        }

        private void OnMouseDown(Object sender, MouseButtonEventArgs e)
        {
            this.Touch(e.GetPosition(this).X);
            this.CaptureMouse();
        }

        private void OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(this);
                if (p.Y > 0)
                {
                    this.Touch(e.GetPosition(this).X);
                    return;
                }
            }

            this.Touch(null);
        }

        /// <summary>
        /// TileToolbar also calls this while dragging a tile. Two consecutive positions give the
        /// velocity as their difference, so 300 then 310 gives 10, and that value also moves
        /// offset. Passing null ends the press, and the callback then takes over the momentum.
        /// </summary>
        public void Touch(Double? touchPosition)
        {
            if (touchPosition != null && this.lastTouchPosition != null)
            {
                Double diff = (Double)touchPosition - (Double)this.lastTouchPosition;
                this.velocity = diff;
                this.offset += velocity;
                this.InvalidateArrange();
            }
            this.lastTouchPosition = touchPosition;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (Viewbox child in Children)
            {
                child.Measure(availableSize);
            }

            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Double offs = 0;
            foreach (Viewbox child in Children)
            {
                if (child.Tag == null) child.Tag = offs;

                // X is offset plus the child's animated Tag position rather than its slot, which
                // is what makes children slide. Y is fixed at 4.
                Rect childRect = new Rect(this.offset + (double) child.Tag, 4, child.DesiredSize.Width, child.DesiredSize.Height);
                child.Arrange(childRect);

                offs += singleObjectWidth;
            }

            this.totalWidth = offs;

            return finalSize;
        }
    }
}
