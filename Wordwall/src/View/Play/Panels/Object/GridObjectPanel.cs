/*
 * Places tile controls on a fixed grid of Rows by Columns cells and stretches the image control
 * over the whole panel. InitializeLayout sizes the panel from the tile size and sets rowPairCount.
 * TargetControl then maps each tile's Position to a cell according to Bonding: plain row-major, or
 * a brick pattern in which alternate rows hold one tile fewer and are shifted half a tile left.
 * Tiles whose row falls past Rows are hidden. Flip and appear events go to the base sequencing
 * helpers.
 */
using System;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Animation;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class GridObjectPanel : ObjectPanel, IGridObjectPanel
    {
        private int GetPosition(TileControl obj) { return ((IPositionTileData)obj.ObjectData).Position; }
        /// <summary>
        /// Number of tiles a pair of rows holds in the bonded styles: one full row of Columns plus
        /// one row that skips a slot. It is set only in InitializeLayout, so that must run before a
        /// bonded TargetControl.
        /// </summary>
        private int rowPairCount;

        public int Rows { get; set; }
        public int Columns { get; set; }
        public BondingStyleEnum Bonding  { get; set; }

        protected override void InitializeLayout()
        {
            rowPairCount = 2 * Columns - 1;
            
            panelSize.Width = tileSize.Width * Columns;
            panelSize.Height = tileSize.Height * Rows;
        }

        protected override void TargetControl(ImageControl image)
        {
            image.Width = panelSize.Width;
            image.Height = panelSize.Height;

            image.TargetPosition = new Point(0, 0);
        }

        protected override void TargetControl(TileControl tile)
        {
            int x, y, position;

            {
                switch (Bonding)
                {
                    case BondingStyleEnum.None:
                        x = GetPosition(tile) % Columns;
                        y = GetPosition(tile) / Columns;

                        if (y >= Rows)
                        {
                            tile.Visibility = System.Windows.Visibility.Hidden;
                            break;
                        }

                        tile.TargetPosition = new Point(chipPanelOffset + x * tileSize.Width, y * tileSize.Height);
                        break;
                    case BondingStyleEnum.Even:
                        // Adds one skipped slot for each completed row pair, plus one for the
                        // current even row, so even rows start at column 1. With Columns 4 and
                        // rowPairCount 7, Positions 0-2 become slots 1-3 of row 0, Positions 3-6
                        // fill row 1, and Position 7 becomes slot 9, which is row 2, column 1.
                        position = GetPosition(tile) + GetPosition(tile) / rowPairCount + 1;
                        y = position / Columns;
                        x = position % Columns;

                        if (y >= Rows)
                        {
                            tile.Visibility = System.Windows.Visibility.Hidden;
                            break;
                        }

                        // The half-tile shift centres even-row tiles over the seams of the odd
                        // row. Column 0 is never used in these rows, so the leftmost tile lands at
                        // half a tile, inside the panel.
                        if (y.IsEven())
                            tile.TargetPosition = new Point(chipPanelOffset + x * tileSize.Width - tileSize.Width / 2, y * tileSize.Height);
                        else
                            tile.TargetPosition = new Point(chipPanelOffset + x * tileSize.Width, y * tileSize.Height);
                        break;
                    case BondingStyleEnum.Odd:
                        // Mirror of Even. The Columns - 1 offset lets row 0 fill before the first
                        // skip. With Columns 4, Positions 0-3 fill row 0, Position 4 becomes slot
                        // 5 (row 1, column 1), and Position 7 becomes slot 8 (row 2, column 0).
                        position = GetPosition(tile) + (GetPosition(tile) + Columns - 1) / rowPairCount;
                        y = position / Columns;
                        x = position % Columns;

                        if (y >= Rows)
                        {
                            tile.Visibility = System.Windows.Visibility.Hidden;
                            break;
                        }

                        if (y.IsOdd())
                            tile.TargetPosition = new Point(chipPanelOffset + x * tileSize.Width - tileSize.Width / 2, y * tileSize.Height);
                        else
                            tile.TargetPosition = new Point(chipPanelOffset + x * tileSize.Width, y * tileSize.Height);
                        break;
                }
            }
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontalOrSweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
