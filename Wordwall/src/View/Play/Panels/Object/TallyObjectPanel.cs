/*
 * Lays out tally tiles in a grid of four columns and Rows rows, optionally below one title label
 * that spans the full width. InitializeLayout measures every tile, takes the widest tile per
 * column and the tallest per row, fixes column 2 at 400, and stretches each tile to its cell. It
 * then records cumulative column and row edges, which TargetControl uses to place each tile.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class TallyObjectPanel : ObjectPanel, ITallyObjectPanel
    {
        private const double minimumSumWidth = 160.0;
        private List<double> columnPositions;
        private List<double> rowPositions;
        private List<double> columnWidths;
        private List<double> rowHeights;

        protected TallyTileData GetData(TileControl obj)
        {
            return (TallyTileData)obj.ObjectData;
        }


        #region Public Properties

        public int Rows { get; set; }
        public int Columns { get; set; }

        #endregion Public Properties

        protected override void InitializeLayout()
        {
            columnPositions = new List<double>();
            rowPositions = new List<double>();
            columnWidths = new List<double>();
            rowHeights = new List<double>();

            // Holds when there is exactly one tile per row.
            bool isColumnPlusMinus = Rows == tiles.Count;

            // Column indices in the tile data must be 0 to 3 and row indices 0 to Rows - 1, or the
            // list lookups below throw.
            for (int i = 0; i < 4; i++)
                columnWidths.Add(0);

            for (int i = 0; i < Rows; i++)
                rowHeights.Add(0);

            foreach (TileControl tile in tiles)
            {
                tile.ForceMeasure(400, !isColumnPlusMinus, Double.PositiveInfinity);

                int column = (int)GetData(tile).Column;
                int row = GetData(tile).Row;

                if (tile.Width > columnWidths[column])
                    columnWidths[column] = tile.Width;

                if (tile.Height > rowHeights[row])
                    rowHeights[row] = tile.Height;
            }

            // Column 2 is set to 400 wide whatever its tiles measured.
            columnWidths[2] = 400;

            // The second pass stretches every tile to its cell so rows and columns line up.
            foreach (TileControl tile in tiles)
            {
                int column = (int)GetData(tile).Column;
                int row = GetData(tile).Row;

                tile.Width = columnWidths[column];
                tile.Height = rowHeights[row];
            }

            double x = 0;
            columnPositions.Add(x);

            // Edges accumulate widths: widths 120, 90, 400 and 60 give edges 0, 120, 210, 610 and
            // 670, the last being the panel width.
            foreach (double w in columnWidths)
            {
                x += w;
                columnPositions.Add(x);
            }

            double y = 0;

            // Only the first label is sized; it spans the grid and pushes the first row down by
            // its 80-unit height.
            if (labels.Count > 0)
            {
                LabelControl label = labels[0];

                label.Width = x;
                label.Height = (40 * 2);
                y = label.Height;
                label.Alignment = System.Windows.TextAlignment.Center;
            }

            rowPositions.Add(y);

            foreach (double h in rowHeights)
            {
                y += h;
                rowPositions.Add(y);
            }

            panelSize = new System.Windows.Size(x, y);
        }

        protected override void TargetControl(TileControl tile)
        {
            int col = (int)GetData(tile).Column;
            int row = GetData(tile).Row;
            tile.TargetPosition = new System.Windows.Point(chipPanelOffset + columnPositions[col], rowPositions[row]);
        }

        protected override void TargetControl(LabelControl label)
        {
            // The first label is as wide as the panel, so this places it at x = 0.
            label.TargetPosition = new System.Windows.Point((panelSize.Width - label.Width) / 2, 0);
        }

        #region Commands

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode,includeTiles, includeNonTiles, soundMode);
        }

        #endregion
    }
}
