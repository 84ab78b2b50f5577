using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    // The BuildHelper provides several methods to aid in the construction of board games.
    internal static class BuildHelper
    {
        // DetermineTileShape decides whether to return a square, or letterboxed tiles,
        //  based partly on the caller's preference (specified via ThemeCapabilities)
        //  and partly on circumstances, e.g. when there are lots of large images in the content.
        public static TileShapeEnum DetermineTileShape(ContentData contentData, ThemeCapabilities themeCapabilities)
        {
            // A square tile is returned when isLarge ends true, and a letterbox tile otherwise.
            var isLarge = contentData.HasLargeContent;

            if (!themeCapabilities.SquareTile)
            {
                if (isLarge && themeCapabilities.LetterboxTile)
                {
                    isLarge = false;
                }
            }

            // A theme that supports only square tiles always gets square tiles, whatever the
            // content.
            if (themeCapabilities.SquareTile && !isLarge && !themeCapabilities.LetterboxTile)
            {
                isLarge = true;
            }

            return !isLarge ? TileShapeEnum.Letterbox : TileShapeEnum.Square;
        }

        // Shuffle a list such that it is not the same as it starts.
        private static void ShuffleList(List<Int32> sortingList, Int32 seed = 0)
        {
            while (true)
            {
                sortingList.Shuffle(seed);
                // The seed is for the first pass only; a repeat pass goes on with the same generator.
                seed = 0;

                // Check to confirm the shuffle is not the same.
                for (var ii = 0; ii < sortingList.Count; ii++)
                {
                    if (sortingList[ii] != ii)
                    {
                        return;
                    }
                }
            }
        }

        // Create a list of zero-indexed integers with the given length, then (optionally)
        // shuffle it.
        public static List<Int32> CreateShuffleList(Int32 length, Boolean isShuffled = true, Int32 seed = 0)
        {
            var sortingList = new List<Int32>();
            sortingList.FillSeries(length);

            // Lengths 0 and 1 are returned unshuffled, because ShuffleList could never produce a
            // different order for them.
            if (length < 2)
            {
                return sortingList;
            }

            if (isShuffled)
            {
                ShuffleList(sortingList, seed);
            }

            return sortingList;
        }

        // Create a list of zero-indexed integers with double the given length, then shuffle it.
        public static List<Int32> CreateShuffleList(Int32 length, ShuffleEnum shuffleMode, Int32 seed = 0)
        {
            if (shuffleMode == ShuffleEnum.DoubleAndShuffle)
            {
                var sortingList = new List<Int32>();
                // FillSeries is given twice the length along with the length. The pairs board
                // reads each value as an item index, so each value must be below the length.
                sortingList.FillSeries(length * 2, length);

                // The seed is not passed on in this mode.
                ShuffleList(sortingList);

                return sortingList;
            }

            return CreateShuffleList(length, shuffleMode == ShuffleEnum.Shuffle, seed);
        }



        public struct GridLayout
        {
            public Int32 Columns;
            public Int32 Rows;
            public BondingStyleEnum Bonding;

            public GridLayout(Int32 columns, Int32 rows, BondingStyleEnum bonding)
            {
                Columns = columns;
                Rows = rows;
                Bonding = bonding;
            }
        }



        // Predefined arrangements to use in preference to the calculated auto grid.
        private readonly static GridLayout[] gridLayouts = new[]
            {
                new GridLayout(0, 0, BondingStyleEnum.None),

                new GridLayout(1, 1, BondingStyleEnum.None),

                new GridLayout(2, 1, BondingStyleEnum.None),
                new GridLayout(2, 2, BondingStyleEnum.Even),
                new GridLayout(2, 2, BondingStyleEnum.None),

                new GridLayout(3, 2, BondingStyleEnum.Even),
                new GridLayout(3, 2, BondingStyleEnum.None),
                new GridLayout(3, 3, BondingStyleEnum.Even),
                new GridLayout(3, 3, BondingStyleEnum.Odd),
                new GridLayout(3, 3, BondingStyleEnum.None),

                new GridLayout(4, 3, BondingStyleEnum.Even),
                new GridLayout(4, 3, BondingStyleEnum.Odd),
                new GridLayout(4, 3, BondingStyleEnum.None),

                new GridLayout(5, 3, BondingStyleEnum.Even),
                new GridLayout(4, 4, BondingStyleEnum.Even),
                new GridLayout(5, 3, BondingStyleEnum.None),
                new GridLayout(4, 4, BondingStyleEnum.None),

                new GridLayout(6, 3, BondingStyleEnum.Odd),

                new GridLayout(5, 4, BondingStyleEnum.Even),

                new GridLayout(7, 3, BondingStyleEnum.Even),
                new GridLayout(5, 4, BondingStyleEnum.None),
            };

        // CalculateGridLayout tries to predict the number of rows, columns, and amount of
        // bonding required for a given number of tiles, such that the panel would be
        // as square as possible.
        //
        // forceColumns / forceRows can be set when one of these values are prefered, in
        // which case the corresponding value will be calculated to ensure all tiles can
        // fit within the grid panel.
        public static GridLayout CalculateGridLayout(
            Int32 tileCount, Int32 forceColumns, Int32 forceRows, BondingAllowedEnum isBondingAllowed)
        {
            GridLayout gridLayout;

            if (forceRows == 0 && forceColumns == 0)
            {
                // Find a pre-generated layout.
                if (tileCount < gridLayouts.Length)
                {
                    if (isBondingAllowed == BondingAllowedEnum.BondingAllowed)
                    {
                        // With bonding allowed, the entry for this exact count is used.
                        return gridLayouts[tileCount];
                    }

                    // Without bonding, the scan moves to larger counts for the first plain layout.
                    // This can leave spare cells, for example 3 tiles in a 2×2 grid.
                    for (var ii = tileCount; ii < gridLayouts.Length; ii++)
                    {
                        if (gridLayouts[ii].Bonding == BondingStyleEnum.None)
                        {
                            return gridLayouts[ii];
                        }
                    }
                }

                // Calculate a grid layout.
                var cols = (Int32)Math.Ceiling(Math.Sqrt(tileCount));
                var rows = (tileCount + cols - 1) / cols;

                gridLayout = new GridLayout(cols, rows, BondingStyleEnum.None);
            }
            else if (forceColumns == 0)
            {
                // Ceiling division ensures every tile fits in the forced rows. For example, 10
                // tiles in 3 rows need 4 columns.
                var col = (tileCount + forceRows - 1) / forceRows;
                gridLayout = new GridLayout(col, forceRows, BondingStyleEnum.None);
            }
            else
            {
                var rows = (tileCount + forceColumns - 1) / forceColumns;
                gridLayout = new GridLayout(forceColumns, rows, BondingStyleEnum.None);
            }

            return gridLayout;
        }
    }
}
