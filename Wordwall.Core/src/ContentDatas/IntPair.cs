/*
 * A mutable pair of integers that round-trips through "X,Y" text: ToString writes "3,4" for X=3,
 * Y=4, and Parse reads that back.
 */
using System;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public struct IntPair
    {
        public int X;
        public int Y;

        public IntPair(int x, int y)
        {
            Y = y;
            X = x;
        }

        public override string ToString()
        {
            return X.ToString() + "," + Y.ToString();
        }

        public static IntPair Parse(string text)
        {
            string[] parts = text.Split(',');
            // Exactly one comma is required, so "1,2,3" or "5" throws InvalidOperationException; a
            // part that is not an integer throws from int.Parse.
            if (parts.Length != 2)
                throw new InvalidOperationException();
            return new IntPair(int.Parse(parts[0]), int.Parse(parts[1]));
        }
    }
}
