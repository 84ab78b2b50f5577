namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner
{
    /// <summary>
    /// The size of the seating grid in cells.
    /// </summary>
    public class RoomSize
    {
        public RoomSize(int rows, int columns)
        {
            Rows = rows;
            Columns = columns;
        }

        public int Rows { get; private set; }

        public int Columns { get; private set; }
    }
}
