/*
 * Axis-aligned rectangle that caches its edges (x1, y1 top-left; x2, y2 bottom-right) and its
 * centre. It is used for clamped movement, overlap and spacing tests between boxes. Callers move a
 * box with ApplyDelta, which clamps it inside a bounds box and refreshes the cached edges. Each
 * box can also link to neighbour boxes on four sides and carry a group number.
 */
namespace MILATOR.Wordwall.Core.Physics
{
	public class Box
    {
        private readonly object boundObject;

        private readonly bool isFixed;

        private double width;
        private double height;
        private double halfWidth;
        private double halfHeight;
        private double centerX;
        private double centerY;

        private double x1;
        private double x2;
        private double y1;
        private double y2;

        public bool IsFixed { get { return isFixed; } }

        public double X { get { return x1; } set { x1 = value; } }

        public double Y { get { return y1; } set { y1 = value; } }

        public double Height { get { return height; } set { height = value; y2 = y1 + height; } }

        public double Width { get { return width; } set { width = value; x2 = x1 + width; } }

        public object BoundObject { get { return boundObject; } }

        /// <summary>
        /// Places the box at the origin.
        /// </summary>
        public Box(double width, double height)
        {
            this.width = width;
            this.height = height;

            RefreshCoordinates();
        }

        /// <summary>
        /// Insets the box by a gutter on every side, e.g. width 100 with gutter 5 gives x1 5, width
        /// 90 and x2 95.
        /// </summary>
        public Box(double width, double height, double gutter)
        {
            x1 = gutter;
            y1 = gutter;
            this.width = width - (2 * gutter);
            this.height = height - (2 * gutter);

            RefreshCoordinates();
        }

		/// <summary>
		/// Only this constructor sets the half sizes; the others leave them zero, so their centre
		/// equals the top-left corner.
		/// </summary>
		public Box(double x, double y, double width, double height, bool isFixed, object boundObject)
        {
            halfWidth = width / 2.0;
            halfHeight = height / 2.0;

			x1 = x;
			y1 = y;
			this.width = width;
			this.height = height;

            this.isFixed = isFixed;

            RefreshCoordinates();

            this.boundObject = boundObject;
		}

		public void ApplyDelta(double dx, double dy, Box bounds)
        {
            x1 += dx;
            y1 += dy;
            ApplyBounds(bounds);
        }

        /// <summary>
        /// Left and top are clamped first, then right and bottom, so for a box larger than the
        /// bounds the right and bottom limits decide the final position.
        /// </summary>
        public void ApplyBounds(Box bounds)
        {
            if (x1 < bounds.x1) // apply left limit..
                x1 = bounds.x1;
            if (y1 < bounds.y1) // apply top limit..
                y1 = bounds.y1;
            if (x2 > bounds.x2) // apply right limit..
                x1 = bounds.x2 - width;
            if (y2 > bounds.y2) // apply lower limit..
                y1 = bounds.y2 - height;

            RefreshCoordinates();
        }

        private void RefreshCoordinates()
        {
            centerX = x1 + halfWidth;
            centerY = y1 + halfHeight;

            x2 = x1 + width;
            y2 = y1 + height;
        }

		/// <summary>
		/// d2 is the squared centre distance, which avoids a square root; dx is positive when b1's
		/// centre lies right of b2's.
		/// </summary>
		public static void GetDeltas(Box b1, Box b2, out double dx, out double dy, out double d2)
        {
            dx = b1.centerX - b2.centerX;
            dy = b1.centerY - b2.centerY;
            d2 = (dx * dx) + (dy * dy);
        }

        /// <summary>
        /// Comparisons are strict, so boxes whose edges just touch count as overlapped.
        /// </summary>
        public static bool IsOverlapped(Box b1, Box b2)
        {
            if (b2.x1 > b1.x2)  // b2 left is beyond b1 right..
                return false;
            if (b2.x2 < b1.x1) // b2 right is before b1 left..
                return false;
            if (b2.y1 > b1.y2) // b2 top is after b1 bottom..
                return false;
            if (b2.y2 < b1.y1) // b2 bottom is before b1 top..
                return false;
            return true;
        }
          
        // Gets the minimum horizontal/vertical distance between two boxes
        // Negative = overlap, zero = kissing, +ve = separation
        public static double GetSeparation(Box b1, Box b2)
        {
            // Example: b1 x 0..10, b2 x 15..25, both y 0..10 gives d1 5, d2 -25, d3 -10, d4 -10,
            // so 5. For overlapping boxes every value is negative and the least negative is
            // returned.
            double d1 = b2.x1 - b1.x2;  // distance from b1 right to b2 left..
            double d2 = b1.x1 - b2.x2; // distance from b2 right to b1 left..
            double d3 = b2.y1 - b1.y2; // distance from b1 bottom to b2 top..
            double d4 = b1.y1 - b2.y2; // distance from b2 bottom to b1 top..
            double d = d1;
            if (d3 > d) // select biggest seperation..
                d = d3;
            if (d2 > d)
                d = d2;
            if (d4 > d)
                d = d4;
            return d;
        }

        public int Group { get; set; }

        public Box Left { get; set; }

        public Box Right { get; set; }

        public Box Top { get; set; }

        public Box Bottom { get; set; }

        /// <summary>
        /// Counts the non-null neighbour links, from 0 to 4.
        /// </summary>
        public int Connections
        {
            get
            {
                int connections = 0;

                if (Left != null)
                    connections++;
                if (Right != null)
                    connections++;
                if (Top != null)
                    connections++;
                if (Bottom != null)
                    connections++;
                return connections;
            }
        }
        /// <summary>
        /// Passing null returns true whenever any side has no neighbour.
        /// </summary>
        public bool IsConnectedTo(Box otherBox)
        {
            return (otherBox == Left) || (otherBox == Right) || (otherBox == Top) || (otherBox == Bottom);
        }
    }
}
