/*
 * Hosts the seating layout and the name-label overlay on one surface sized to the room in 64-pixel
 * tiles, passing room size, seat data and the name list on to those two parts.
 */
using MILATOR.Wordwall.Toolbox.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.View.Edit.Editors;

namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner
{
    /// <summary>
    /// Interaction logic for SeatingPlanBox.xaml
    /// </summary>
    public partial class SeatingPlanBox : UserControl
    {
        const int TileSize = 64;
        private RoomSize roomSize;

        public int Rows
        {
            get
            {
                // With no room size set the plan has zero rows, so the control starts at zero
                // size.
                return roomSize == null ? 0 : roomSize.Rows;
            }
        }

        public int Columns
        {
            get
            {
                return roomSize == null ? 0 : roomSize.Columns;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.SeatingLayout.IsEmpty;
            }
        }

        public SeatingPlanBox()
        {
            InitializeComponent();
            UpdateSize();
        }

        private void UpdateSize()
        {
            // For example, 5 columns and 4 rows give a 320 by 256 pixel control.
            Width = Columns * TileSize;
            Height = Rows * TileSize;
        }

        public void SetRoomSize(RoomSize roomSizeIn)
        {
            // The field is stored before the children are told, so Rows and Columns read the new
            // size when UpdateSize runs.
            this.roomSize = roomSizeIn;
            this.SeatingLayout.SetRoomSize(roomSizeIn);
            this.NameLabelOverlay.SetRoomSize(roomSizeIn);
            UpdateSize();
        }

        public RoomSize GetRoomSize()
        {
            return this.roomSize;
        }

        public IEnumerable<GridPoint> GetSeatingData()
        {
            // Seat positions are held by the layout control, not by this box.
            return this.SeatingLayout.GetSeatingData();
        }

        public void SetSeatingData(IEnumerable<GridPoint> places)
        {
            this.SeatingLayout.SetSeatingData(places);
        }

        public void AddNameItemsCollection(ObservableList<Item> nameItems)
        {
            this.NameLabelOverlay.AddNameItemsCollection(nameItems);            
        }
    }
}
