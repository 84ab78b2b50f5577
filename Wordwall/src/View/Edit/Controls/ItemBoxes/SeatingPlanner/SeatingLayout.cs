using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner
{
    /// <summary>
    /// The room under the name labels of a seating plan: a grid of 64-unit cells in which a click
    /// puts a seat or takes it away. The seats are the places the names are shared out to.
    /// </summary>
    public class SeatingLayout : Canvas
    {
        /// <summary>
        /// Must match TileSize in SeatingPlanBox and NameLabelOverlay.
        /// </summary>
        const int TileSize = 64;

        private RoomSize roomSize;
        private readonly List<GridPoint> seats = new List<GridPoint>();

        /// <summary>
        /// Raised after a click adds or removes a seat.
        /// </summary>
        public event EventHandler SeatingChanged;

        public SeatingLayout()
        {
            Background = Brushes.Transparent;
            MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        public bool IsEmpty
        {
            get { return seats.Count == 0; }
        }

        /// <summary>
        /// Seats outside the new size are kept, but not drawn, until the room grows again.
        /// </summary>
        public void SetRoomSize(RoomSize roomSizeIn)
        {
            roomSize = roomSizeIn;
            Draw();
        }

        public IEnumerable<GridPoint> GetSeatingData()
        {
            return seats.ToList();
        }

        public void SetSeatingData(IEnumerable<GridPoint> places)
        {
            seats.Clear();
            if (places != null)
            {
                seats.AddRange(places.Distinct());
            }

            Draw();
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (roomSize == null)
            {
                return;
            }

            Point position = e.GetPosition(this);
            var point = new GridPoint((int)(position.X / TileSize), (int)(position.Y / TileSize));
            if (point.X >= roomSize.Columns || point.Y >= roomSize.Rows)
            {
                return;
            }

            if (!seats.Remove(point))
            {
                seats.Add(point);
            }

            Draw();

            if (SeatingChanged != null)
            {
                SeatingChanged(this, EventArgs.Empty);
            }
        }

        private void Draw()
        {
            Children.Clear();
            if (roomSize == null)
            {
                return;
            }

            for (int row = 0; row < roomSize.Rows; row++)
            {
                for (int column = 0; column < roomSize.Columns; column++)
                {
                    bool isSeat = seats.Contains(new GridPoint(column, row));
                    var cell = new Rectangle
                    {
                        Width = TileSize - 4,
                        Height = TileSize - 4,
                        Stroke = Brushes.Gray,
                        StrokeThickness = 1,
                        Fill = isSeat ? Brushes.BurlyWood : Brushes.Transparent,
                        RadiusX = 4,
                        RadiusY = 4
                    };
                    SetLeft(cell, column * TileSize + 2);
                    SetTop(cell, row * TileSize + 2);
                    Children.Add(cell);
                }
            }
        }
    }
}
