/*
 * Places letter tiles on a grid whose cell size is the tile size, with every clue label stacked in
 * one column to the grid's right. InitializeLayout computes gridWidth and clueHeight, which the
 * TargetControl overrides then read; until it has run, those fields are zero. Each tile goes to
 * its GridX, GridY cell, and each label goes to the row given by its SortIndex rank among all
 * labels.
 */
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    /// <summary>
    /// The crossword's letter grid of Columns by Rows, with the across and down clues listed in
    /// order in a column to its right.
    /// </summary>
    public class CrosswordObjectPanel : ObjectPanel, ICrosswordObjectPanel
    {
        private const double ClueGap = 40.0;
        private const double ClueWidthInTiles = 10.0;

        private double gridWidth;
        private double clueHeight;

        public int Rows { get; set; }
        public int Columns { get; set; }

        protected override void InitializeLayout()
        {
            gridWidth = tileSize.Width * Columns;
            double gridHeight = tileSize.Height * Rows;
            // The clue column is ten tiles wide, for example 500 for a tile width of 50. With no
            // labels, neither the column nor the gap before it is reserved.
            double clueWidth = labels.Count > 0 ? tileSize.Width * ClueWidthInTiles : 0;
            clueHeight = tileSize.Height;

            foreach (LabelControl label in labels)
            {
                label.Width = clueWidth;
                label.Height = clueHeight;
                label.Alignment = TextAlignment.Left;
            }

            panelSize.Width = gridWidth + (labels.Count > 0 ? ClueGap + clueWidth : 0);
            // The panel is as tall as the taller of the grid and the clue list; for example, 5
            // rows of height 40 give 200, and 8 labels give 320, so the height is 320.
            panelSize.Height = System.Math.Max(gridHeight, clueHeight * labels.Count);
        }

        protected override void TargetControl(TileControl tile)
        {
            var data = GetData<CrosswordTileData>(tile);
            // Only x is shifted by chipPanelOffset; rows start at the panel's top.
            tile.TargetPosition = new Point(chipPanelOffset + data.GridX * tileSize.Width, data.GridY * tileSize.Height);
        }

        protected override void TargetControl(LabelControl label)
        {
            // Headings and clues come in the order the game numbered them.
            var data = GetData<CrosswordLabelData>(label);
            // The row is the count of labels with a smaller SortIndex, so SortIndex values 3, 7
            // and 5 give rows 0, 2 and 1; equal values share a row and overlap.
            int row = labels.Count(l => GetData<CrosswordLabelData>(l).SortIndex < data.SortIndex);
            label.TargetPosition = new Point(chipPanelOffset + gridWidth + ClueGap, row * clueHeight);
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontal, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
