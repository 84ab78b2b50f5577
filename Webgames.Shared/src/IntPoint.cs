namespace MILATOR.Webgames.Shared
{
    /// <summary>
    /// A point in whole pixels; used by the themes for the margin that fitted text keeps.
    /// </summary>
    public class IntPoint
    {
        public IntPoint(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
