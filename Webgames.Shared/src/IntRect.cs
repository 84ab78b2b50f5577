/*
 * An immutable integer rectangle. Its constructor takes x, y, width and height, in that order, and
 * stores x as Left and y as Top.
 */
namespace MILATOR.Webgames.Shared
{
    public class IntRect
    { 
        public IntRect(int x, int y, int w, int h)
        {
            this.Top = y;
            this.Left = x;
            this.Width = w;
            this.Height = h;
        }

        public int Top { get; private set; }
        public int Left { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }    
}
