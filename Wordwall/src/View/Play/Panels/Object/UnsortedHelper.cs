/*
 * Computes the layout of a zone of unsorted tiles, placed either above the main area (vertical) or
 * beside it (horizontal), and the position of each tile within that zone. Positions fill the zone
 * in a serpentine order. GetX and GetY tell the two layouts apart only by comparing YOffset and
 * XOffset: the vertical layout sets XOffset to 0, and the horizontal layout sets YOffset to 0.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using System.Windows;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    static class UnsortedHelper
    {
        private const double unsortedPlaceMargin = 8.0;

        public static Layout GetVerticalLayout(int tileCount, int columns, double unsortedGap, double headerHeight, double tileWidth, double tileHeight)
        {
            // Rounds up by integer division, so 7 tiles in 3 columns give 3 rows. Columns must be
            // positive, or the division throws.
            int rows = (tileCount + columns - 1) / columns;
            double totalHeight = headerHeight + tileHeight * rows + unsortedGap;
            var layout = new Layout
            {
                Columns = columns,
                Rows = rows,
                TotalHeight = totalHeight,
                XOffset = 0,
                YOffset = totalHeight,
                HeaderHeight = headerHeight,
                PlaceMargin = unsortedPlaceMargin,
                Width = tileWidth * columns,
                Height = rows * tileHeight,
                TileWidth = tileWidth,
                TileHeight = tileHeight
            };
            return layout;
        }

        public static Layout GetHorizontalLayout(int tileCount,  double unsortedGap, double headerHeight,  double tileWidth, double tileHeight, double minimumTotalHeight)
        {
            // Clamping to at least one tile and one row keeps the column division below from
            // dividing by zero.
            if (tileCount < 1) tileCount = 1;
            // This is the number of tile rows needed to reach the minimum height. For example, a
            // minimum height of 400, a header of 40 and tiles 100 high give ceil(2.6) + 1 = 4
            // rows.
            int rows = (int)Math.Ceiling((minimumTotalHeight - headerHeight - tileHeight) / tileHeight) + 1;
            if (rows < 1) rows = 1;
            // Rows are capped by the tile count, and columns are rounded up. With 10 tiles and 4
            // rows this gives 1 + 9/4 = 3 columns.
            int adjustedRows = Math.Min(rows, tileCount);
            int columns = 1 + (tileCount - 1) / adjustedRows;
            double width = tileWidth * columns;
            double height = tileHeight * adjustedRows;
            var layout = new Layout
            {
                Rows = adjustedRows,
                Columns = 1 + (tileCount - 1) / adjustedRows,
                PlaceMargin = unsortedPlaceMargin,
                XOffset = unsortedPlaceMargin * 2 + unsortedGap + width,
                YOffset = 0,
                TotalHeight = headerHeight + tileHeight * adjustedRows + unsortedPlaceMargin * 2,
                TileWidth = tileWidth,
                TileHeight = tileHeight,
                Width = width,
                Height = height,
                HeaderHeight = headerHeight
            };
            return layout;
        }
        public static double GetX(Layout layout, int unsortedPosition)
        {
            double horizontalIndex;
            bool isVertical = layout.YOffset > layout.XOffset;
            // In the vertical layout, each row of Columns tiles runs left to right on even rows
            // and right to left on odd rows. With 3 columns, position 4 is in row 1 and so gets
            // index 3 − 1 − 1 = 1.
            if (isVertical)
            {


                // Unsorted zone is at the top
                if (((unsortedPosition / layout.Columns) % 2) == 0)
                {
                    horizontalIndex = unsortedPosition % layout.Columns;


                }
                else
                {
                    horizontalIndex = layout.Columns - 1 - unsortedPosition % layout.Columns;
                }
            }
            else
            {
                // In the horizontal layout, each column holds Rows tiles, and the first column is
                // the rightmost. With 4 rows and 3 columns, position 5 is in column 3 − 1 − 1 = 1.
                horizontalIndex = layout.Columns - 1 - (unsortedPosition / layout.Rows);


            }
            return unsortedPlaceMargin + layout.TileWidth * horizontalIndex ;
        }
        public static double GetY(Layout layout, int unsortedPosition)
        {
            bool isVertical = layout.YOffset > layout.XOffset;
            double verticalIndex;
            if (isVertical)
            {
                // Row 0 of positions is the bottom row, so the zone fills upward.
                verticalIndex = layout.Rows - 1 - (unsortedPosition / layout.Columns);

            }
            else
            {
                // Within each column, positions run downward on even columns and upward on odd
                // columns. With 4 rows, position 5 gets 4 − 1 − 1 = 2.
                if (((unsortedPosition / layout.Rows) % 2) == 0)
                {
                    verticalIndex = unsortedPosition % layout.Rows;

                }
                else
                {
                    verticalIndex = layout.Rows - 1 - (unsortedPosition % layout.Rows);

                }
            }
            return layout.HeaderHeight  + layout.TileHeight * verticalIndex;

        }
        /// <summary>
        /// Holds the results of the two layout methods. Of its offsets, only the comparison between
        /// XOffset and YOffset is read in this class.
        /// </summary>
        public class Layout
        {
            public double XOffset { get; set; }
            public double YOffset { get; set; }
            public int Rows { get; set; }
            public int Columns { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public double TotalHeight { get; set; }
            public double PlaceMargin { get; set; }
            public double HeaderHeight { get; set; }
            public double TileWidth { get; set; }
            public double TileHeight { get; set; }
         }


    }
}
