/*
 * Arranges a sequence of tiles, ordered by position, into rows on a grid, and ends rows only after
 * a tile whose text begins with a space so that runs between spaces stay on one row.
 * InitializeLayout sorts the tiles and leaves the search over row counts to TrySplitLayouts, which
 * calls TrySplitLayout. Each call fills numberOfTilesPerRow, sets HeaderOffset and sizes the
 * labels and the panel. The TargetControl overloads then turn a linear position into row and
 * column through CalculateYPosition and CalculateXPosition, which both read numberOfTilesPerRow,
 * so it must be filled before any control is targeted.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    // MODE.GUESS_THE_WORD
    public class GuessTheWordObjectPanel : ObjectPanel, IGuessTheWordObjectPanel
    {
        private const int RowGap = 80;
        private const int HeadingHeight = 200;
        private const int HeadingGap = 60;

        /// <summary>
        /// Vertical shift applied to every tile and place row: heading height plus gap when labels
        /// exist, otherwise 0.
        /// </summary>
        int HeaderOffset;

        /// <summary>
        /// Tile count of each row in order; the counts add up to the total tile count.
        /// </summary>
        List<int> numberOfTilesPerRow;

        private GuessTheWordTileData GetData(TileControl tile) { return tile.ObjectData as GuessTheWordTileData; }
	    private GuessTheWordPlaceData GetData(PlaceControl place) { return place.ObjectData as GuessTheWordPlaceData; }

        protected override void InitializeLayout()
        {
            // TrySplitLayout slices this.tiles by index and treats an index as a position, so
            // tiles must be in CurrentPosition order first.
            tiles = tiles.OrderBy(t => this.GetData(t).CurrentPosition).ToList();
            // At most 10 rows, and at most one fewer than the number of tiles.
            this.TrySplitLayouts(Math.Min(10, tiles.Count - 1), false);
        }

        protected override bool TrySplitLayout(int split)
        {
            int tileCount = this.tiles.Count;
            int preferredTilesPerRow = tileCount / split;

            this.numberOfTilesPerRow = new List<int>();

            int row = 0;
            int lastRowBeginPosition = 0;
            int maxTilesPerRow = 0;

            for (int i = 0; i < split; i++)
            {
                int count = preferredTilesPerRow;

                // The last row, or a row that would reach the end, takes every remaining tile, so
                // no tiles are left unplaced.
                if (i == split - 1 || lastRowBeginPosition + count >= tileCount)
                {
                    count = tileCount - lastRowBeginPosition;
                }
                else
                {
                    // Grow the row until its last tile is a space tile or the tiles run out; for
                    // the tiles C,A,T,space,D,O,G with split 2, the preferred 3 grows to 4 so the
                    // row ends on the space, and the last row takes D,O,G.
                    while (count + lastRowBeginPosition < tileCount)
                    {
                        if (this.tiles[lastRowBeginPosition + count - 1].PrimaryTextContent.First() != ' ') { count++; }
                        else { break; }
                    }
                }

                List<TileControl> tilesChunk = this.tiles.GetRange(lastRowBeginPosition, count);
                this.numberOfTilesPerRow.Add(tilesChunk.Count);

                lastRowBeginPosition += count;
                maxTilesPerRow = (count > maxTilesPerRow) ? count : maxTilesPerRow;

                // row counts the rows actually filled, since the loop can break before split rows
                // once every tile is placed.
                row = i + 1;
                if (lastRowBeginPosition >= tileCount) { break; }
            }

            this.HeaderOffset = 0;


            // Labels form a heading as wide as the widest row, and the heading height plus gap
            // pushes the grid down.
            if (Labels.Any())
            {
                HeaderOffset = HeadingHeight + HeadingGap;

                foreach (var label in labels)
                {
                    label.Alignment = TextAlignment.Center;
                    label.Width = maxTilesPerRow * this.tileSize.Width;


                    label.Height = HeadingHeight;
                    label.UnlimitedFontSize = true;
                }
            }

            // With rows of 4 and 3 tiles and no labels, the panel is 4 tile widths wide and 2 ×
            // (tile height + RowGap) high.
            this.panelSize.Width = maxTilesPerRow * this.tileSize.Width;
            this.panelSize.Height = (row * (this.tileSize.Height + RowGap)) + HeaderOffset;
            return true;
        }


        protected override void TargetControl(TileControl tile)
        {
            GuessTheWordTileData tileData = this.GetData(tile);
            // Space tiles are hidden rather than placed.
            if (tileData.Type != GuessTheWordTileEnum.Space)
            {
                // Space tiles keep their position slots, so a hidden space leaves an empty cell at
                // the end of its row.
                int yPosition = this.CalculateYPosition(tileData.CurrentPosition);
                int xPosition = this.CalculateXPosition(tileData.CurrentPosition, yPosition);
                tile.TargetPosition = new Point(
                    xPosition * this.tileSize.Width + this.chipPanelOffset,
                    yPosition * (this.tileSize.Height + RowGap) + HeaderOffset);
            }
            else
            {
                tile.Visibility = Visibility.Hidden;
            }
        }

        protected override void TargetControl(LabelControl label)
        {
            // The label sits at the top-left corner; HeaderOffset keeps the rows below it.
            label.TargetPosition = new Point(0, 0);
        }

        /// <summary>
        /// Returns the first row whose running total passes the position; with rows [4, 3],
        /// position 5 fails 5 &lt; 4, then passes 5 &lt; 7, giving row 1. A position past the last
        /// tile returns the row count.
        /// </summary>
        private int CalculateYPosition(int position)
        {
            int runningTotal = 0;
            int curentRow = 0;

            foreach (int numberPerRow in this.numberOfTilesPerRow)
            {
                runningTotal += numberPerRow;
                if ((position) < runningTotal)
                {
                    return curentRow;
                }
                curentRow++;
            }

            return curentRow;
        }

        /// <summary>
        /// Subtracts the tiles in the rows before yPosition; with rows [4, 3], position 5 in row 1
        /// gives column 5 − 4 = 1. If yPosition matches no row, the position comes back unchanged.
        /// </summary>
        private int CalculateXPosition(int position, int yPosition)
        {
            int runningTotal = 0;
            int curentRow = 0;

            foreach (int numberPerRow in this.numberOfTilesPerRow)
            {
                if (curentRow == yPosition)
                {
                    return position - runningTotal;
                }
                runningTotal += numberPerRow;
                curentRow++;
            }

            return position;
        }

        protected override void TargetControl(PlaceControl place)
        {
            int position = this.GetData(place).Position;

            int yPosition = this.CalculateYPosition(position);
            int xPosition = this.CalculateXPosition(position, yPosition);

            place.TargetPosition = new Point(xPosition * this.tileSize.Width + this.chipPanelOffset, yPosition * (this.tileSize.Height + RowGap) + HeaderOffset);

            // Places get one tile's size, so each place covers exactly the cell its tile uses.
            place.Width = tileSize.Width;
            place.Height = tileSize.Height;
        }
        /// <summary>
        /// Flips sweep horizontally, along the rows, while the appear sequence below sweeps
        /// vertically.
        /// </summary>
        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }
        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            this.SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
