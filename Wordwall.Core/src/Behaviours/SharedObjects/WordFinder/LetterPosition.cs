/*
 * Immutable pair of integer X and Y coordinates, fixed once by the constructor.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.WordFinder {
    internal struct LetterPosition {
        public readonly int X;
        public readonly int Y;
        public LetterPosition(int x, int y) {
            X = x;
            Y = y;
        }
    }
}
