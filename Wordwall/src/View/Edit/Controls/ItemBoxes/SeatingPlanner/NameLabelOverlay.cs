/*
 * Draws one draggable label per name item on a canvas laid out in 64-pixel tiles, treating each
 * item's Integer1 as its column and Integer2 as its row. The host hands it the item list and a
 * room size; list changes, mouse release and arrange passes rebuild or reposition the labels.
 * Items with a negative column, or left outside the room after a resize, go to the first free cell
 * in row-major order. Dragging snaps a label to the tile under the pointer, clamped to the room,
 * unless another visible label already sits there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using MILATOR.Wordwall.Application.Documents;
using MILATOR.Wordwall.View.Edit.Editors;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner
{
    class NameLabelOverlay : Canvas
    {
        const int TileSize = 64;

        ObservableList<Item> nameItems;
        private RoomSize roomSize;
        /// <summary>
        /// Set by a left press on a label and cleared on release; move events do nothing while it
        /// is false.
        /// </summary>
        private bool isDragging;

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DrawLabels();
        }

        public void AddNameItemsCollection(ObservableList<Item> nameItemsIn)
        {
            nameItems = nameItemsIn;
            // From here on, any change to the list rebuilds every label through DrawLabels.
            nameItems.CollectionChanged += OnCollectionChanged;
        }

        public void DrawLabels()
        {
            // Points are gathered before clearing, so newly placed items avoid both existing seats
            // and each other, since each placement appends its cell to this list.
            var takenPoints = ReturnListOfTakenPoints();

            Children.Clear();

            if (nameItems != null)
            {
                foreach (var item in nameItems)
                {
                    var label = new NameLabel(item);
                    // The item doubles as the data context so the label's XAML can bind to it.
                    label.DataContext = item;

                    // A negative column marks an item that has not been seated yet.
                    if (item.Integer1 < 0)
                    {
                        PositionItemAtFirstAvailablePosition(item, takenPoints);
                    }

                    label.MouseLeftButtonDown += ControlMouseLeftButtonDown;
                    label.MouseLeftButtonUp += ControlMouseLeftButtonUp;
                    label.MouseMove += ControlMouseMove;

                    Children.Add(label);
                }                
            }
        }

        private void ControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isDragging = true;
            var namelabel = (NameLabel)sender;
            var mousePos = e.GetPosition(this);

            // Capture keeps move and release events coming to this label even when the pointer
            // runs ahead of it.
            namelabel.CaptureMouse();

            // Removing and re-adding puts the label last among the children, so it draws above the
            // others while dragged.
            Children.Remove(namelabel);
            Children.Add(namelabel);
        }

        private void ControlMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDragging = false;

            var namelabel = (NameLabel)sender;
            namelabel.ReleaseMouseCapture();

            // Rebuilding drops the old labels and lays out fresh ones from the items' stored
            // positions.
            DrawLabels();
        }

        private void ControlMouseMove(object sender, MouseEventArgs e)
        {
            var namelabel = (NameLabel)sender;

            if (isDragging)
            {
                System.Windows.Point pt = e.GetPosition(this);

                Item item = namelabel.Item;
                // With 5 columns, a pointer at X 400 gives 400/64 = 6, clamped to column 4; X
                // below zero ends up as column 0.
                int x = Math.Max(0, Math.Min(ScreenToItemX(pt.X), roomSize.Columns - 1));
                int y = Math.Max(0, Math.Min(ScreenToItemY(pt.Y), roomSize.Rows - 1));

                bool breach = false;

                // The dragged label's own cell counts too, so moving within the same tile changes
                // nothing.
                foreach (NameLabel child in Children)
                {
                    if (child.Visibility == Visibility.Visible && child.Item.Integer1 == x && child.Item.Integer2 == y)
                    {
                        // There's already something here
                        breach = true;
                        break;                        
                    }
                }
                // The document is marked modified on every move while dragging, whether or not the
                // label moved.
                if (!breach)
                {
                    item.Integer1 = x;
                    item.Integer2 = y;
                    Canvas.SetLeft(namelabel, ItemToScreenX(item.Integer1));
                    Canvas.SetTop(namelabel, ItemToScreenY(item.Integer2));
                }

                // Set modification immediately
                DocumentManager.TheDocument.SetMajorModification();
            }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // A count mismatch means the item list changed without the labels being rebuilt.
            if (nameItems != null && Children.Count != nameItems.Count)
            {
                DrawLabels();
            }

            foreach (NameLabel child in Children)
            {
                var item = child.Item;
                // Tile coordinates become pixels, for example column 2 gives a left edge of 128.
                Canvas.SetLeft(child, ItemToScreenX(item.Integer1));
                Canvas.SetTop(child, ItemToScreenY(item.Integer2));
            }

            return base.ArrangeOverride(arrangeSize);
        }

        private double ItemToScreenX(int x)
        {
            return TileSize * x;
        }

        private double ItemToScreenY(int y)
        {
            return TileSize * y;
        }

        private int ScreenToItemX(double x)
        {
            var intermediate = x / TileSize;
            // The cast truncates, so X 130 gives 130/64 = 2.03 and tile 2.
            return (int)intermediate;
        }

        private int ScreenToItemY(double y)
        {
            var intermediate = y / TileSize;
            return (int)intermediate;
        }

        public void SetRoomSize(RoomSize roomSizeIn)
        {
            this.roomSize = roomSizeIn;
            if (nameItems != null)
            {
                // Labels only need moving once an item list has been supplied.
                UpdatePositionOfLabelsFromRoomSizeChange();
            }            
        }

        private void UpdatePositionOfLabelsFromRoomSizeChange()
        {
            var takenPoints = ReturnListOfTakenPoints();
            foreach (var nameItem in nameItems)
            {
                // Items whose column or row no longer fits in the new room are reseated.
                if (nameItem.Integer1 >= roomSize.Columns || nameItem.Integer2 >= roomSize.Rows)
                {
                    PositionItemAtFirstAvailablePosition(nameItem, takenPoints);
                }
            }
        }
            
        private List<GridPoint> ReturnListOfTakenPoints()
        {
            return nameItems
               .Select(nameItem => new GridPoint(nameItem.Integer1, nameItem.Integer2))
               .ToList();
        }

        private void PositionItemAtFirstAvailablePosition(Item item, List<GridPoint> takenPoints)
        {
            var availableGridPoint = new GridPoint(0, 0);
            // Scans X first and wraps to the next Y at Columns: with 3 columns and (0,0), (1,0),
            // (2,0) taken, the result is (0,1).
            while (takenPoints.Contains(availableGridPoint))
            {
                int rowInt = availableGridPoint.X;
                int colInt = availableGridPoint.Y;

                rowInt += 1;
                if (rowInt >= roomSize.Columns)
                {
                    rowInt = 0;
                    colInt += 1;
                }
                availableGridPoint = new GridPoint(rowInt, colInt);
            }

            item.Integer1 = availableGridPoint.X;
            item.Integer2 = availableGridPoint.Y;
            // Recording the cell keeps later items in the same pass from taking it.
            takenPoints.Add(new GridPoint(item.Integer1, item.Integer2));
        }
    }
}
