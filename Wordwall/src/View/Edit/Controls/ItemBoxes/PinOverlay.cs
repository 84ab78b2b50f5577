/*
 * Shows one draggable Pin for each Item in a bound ObservableList and places it by the item's
 * Float1/Float2, read as fractions of the canvas width and height. Setting Items, or any change to
 * that list, runs CheckForRedraw, which rebuilds every child only when the count, order or labels
 * no longer match. ArrangeOverride runs the same check and then positions the pins. Items with a
 * negative Float1 are lined up near the top-left instead. Dragging a pin writes new fractions back
 * into its item, and the single isDragging flag is shared by all pins.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Specialized;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes
{
    public class PinOverlay : Canvas
    {
        private ObservableList<Item> items;

        /// <summary>
        /// When true, CheckForRedraw returns at once and leaves the children as they are.
        /// </summary>
        private bool isRedrawBlocked;

        private bool isDragging;

        public PinOverlay()
        {
            // Leaving the overlay ends any drag, so later mouse moves over a pin no longer change
            // its item.
            MouseLeave += (s, e) =>
            {
                if (isDragging)
                {
                    // Release mouse capture
                    isDragging = false;
                    ReleaseMouseCapture();
                }
            };
        }

        public ObservableList<Item> Items
        {
            // Moves the CollectionChanged subscription from the old list to the new one, so only
            // the current list triggers checks; assigning the same instance does nothing.
            set
            {
                if (items != value)
                {
                    if (items != null)
                    {
                        items.CollectionChanged -= OnItemsChanged;
                    }

                    items = value;

                    if (items != null)
                    {
                        items.CollectionChanged += OnItemsChanged;
                    }

                    CheckForRedraw();
                }
            }
            get
            {
                return items;
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            CheckForRedraw();
        }

        private double ItemToScreenX(double width, float x)
        {
            return width * x;
        }

        private double ItemToScreenY(double height, float y)
        {
            return height * y;
        }

        /// <summary>
        /// Converts a canvas x into a fraction clamped to [0,1]: x=150 on width 300 gives 0.5, and
        /// x=-20 gives 0. A zero width returns 0 and avoids dividing by zero.
        /// </summary>
        private float ScreenToItemX(double x)
        {
            if (ActualWidth == 0)
            {
                return 0;
            }
            double v = x / ActualWidth;
            return (float)Math.Min(Math.Max(v, 0), 1);
        }

        private float ScreenToItemY(double y)
        {
            if (ActualHeight == 0)
            {
                return 0;
            }
            double v = y / ActualHeight;
            return (float)Math.Min(Math.Max(v, 0), 1);
        }


        /// <summary>
        /// The k-th unpinned pin goes at 0.05+0.03k of the width, so k=2 on width 400 gives
        /// 0.11*400=44. The y value is 0.05 of the height for every k.
        /// </summary>
        double UnpinnedToScreenX(double width, int k)
        {
            return ItemToScreenX(width, 0.05f + 0.03f * k);
        }

        double UnpinnedToScreenY(double height, int k)
        {
            return ItemToScreenY(height, 0.05f);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Syncs the children first, so the loop below sees one pin per item.
            CheckForRedraw();
            int unPinnedCount = 0;
            // go through pins and restyle them
            foreach (Pin pin in Children)
            {
                Item item = (Item)pin.DataContext;
                // A negative Float1 marks an item that has not been placed yet. Only these items
                // advance unPinnedCount, in child order.
                if (item.Float1 < 0)
                {
                    SetLeft(pin, UnpinnedToScreenX(arrangeSize.Width, unPinnedCount));
                    SetTop(pin, UnpinnedToScreenY(arrangeSize.Height, unPinnedCount));
                    unPinnedCount++;
                }
                else
                {
                    SetLeft(pin, ItemToScreenX(arrangeSize.Width, item.Float1));
                    SetTop(pin, ItemToScreenY(arrangeSize.Height, item.Float2));
                }
            }
            return base.ArrangeOverride(arrangeSize);
        }

        /// <summary>
        /// A null list clears all pins. A different count forces a rebuild. Otherwise each pin is
        /// compared by position with its item and with the 1-based label, so a reordered list or a
        /// changed Index also rebuilds.
        /// </summary>
        private void CheckForRedraw()
        {
            if (isRedrawBlocked)
            {
                return;
            }

            // check whether redraw is required
            if (Items == null)
            {
                Children.Clear();
                return;
            }

            // if size is different
            if (Children.Count != Items.Count)
            {
                Redraw();
                return;
            }

            // compare every pin with corresponding item
            int i = 0;
            foreach (Pin pin in Children)
            {
                // Counts are equal here, so i walks Items in step with Children.
                var item = Items[i++];
                if (pin.DataContext != item || pin.Label.Text != (item.Index + 1).ToString())
                {
                    Redraw();
                    return;
                }
            }
        }

        /// <summary>
        /// Discards all old pins. Each new pin gets its item as DataContext, a 1-based label (Index
        /// 2 shows "3") and the three mouse handlers.
        /// </summary>
        private void Redraw()
        {
            // redraw from scratch
            Children.Clear();

            if (Items != null)
            {
                foreach (Item item in Items)
                {
                    // create new pin-control for each item
                    Pin pin = new Pin();
                    pin.DataContext = item;
                    pin.Label.Text = (item.Index + 1).ToString();
                    pin.MouseLeftButtonDown += Control_MouseLeftButtonDown;
                    pin.MouseLeftButtonUp += Control_MouseLeftButtonUp;
                    pin.MouseMove += Control_MouseMove;
                    Children.Add(pin);
                }
            }
        }

        void Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isDragging = true;
            var pin = (Pin)sender;
            Point offset = e.GetPosition(this);
            // Capture mouse 
            pin.CaptureMouse();
            e.Handled = true;
        }
        void Control_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDragging = false;
            var pin = (Pin)sender;
            // Release mouse capture
            pin.ReleaseMouseCapture();
            e.Handled = true;
        }

        /// <summary>
        /// While dragging, the cursor position relative to the overlay becomes clamped fractions
        /// stored in the item. The pin is then moved right away. Dragging an unpinned item makes
        /// its Float1 non-negative, so it becomes pinned.
        /// </summary>
        void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // if dragging
            var pin = (Pin)sender;
            if (isDragging)
            {
                Point mouse = e.GetPosition(this);

                var item = (Item)pin.DataContext;
                item.Float1 = ScreenToItemX(mouse.X);
                item.Float2 = ScreenToItemY(mouse.Y);

                SetLeft(pin, ItemToScreenX(ActualWidth, item.Float1));
                SetTop(pin, ItemToScreenY(ActualHeight, item.Float2));
                e.Handled = true;
            }
        }
    }
}
