namespace MILATOR.Wordwall.View.Edit.Controls.ItemBoxes.SeatingPlanner
{
    /// <summary>
    /// One cell of the seating grid: X is the column and Y the row, from 0. Two points are equal
    /// when both coordinates are.
    /// </summary>
    public struct GridPoint
    {
        private readonly int x;
        private readonly int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X { get { return x; } }

        public int Y { get { return y; } }
    }
}
