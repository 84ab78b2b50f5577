/*
 * Lays out a word search in up to three columns: word-clue labels on the left, the letter grid in
 * the middle, and, to the right, an area where the tiles of a removed word are lined up.
 * InitializeLayout computes the clue column width, the label spacing and the removed-words width,
 * and TargetControl uses these to place each control. Every tile must carry WordsearchTileData and
 * every label WordsearchLabelData, or the casts in the helpers throw.
 */
using System;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Application;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    #region WordsearchObjectPanel
    public class WordsearchObjectPanel : FeedObjectPanel, IWordsearchObjectPanel
    {
        #region Properties
        public int Rows { get; set; }
        public int Columns { get; set; }
        public bool HasAreaForWordClues { get; set; }
        public bool HasAreaForRemovedWords { get; set; }
        #endregion
        #region Helpers
        private int GetGridX(TileControl tile)
        {
            return ((WordsearchTileData)tile.ObjectData).GridX;
        }
        private int GetGridY(TileControl tile)
        {
            return ((WordsearchTileData)tile.ObjectData).GridY;
        }
        private int GetLetterIndex(TileControl tile)
        {
            return ((WordsearchTileData)tile.ObjectData).LetterIndex;
        }
        private bool GetIsPartOfWord(TileControl tile)
        {
            return ((WordsearchTileData)tile.ObjectData).IsPartOfWord;
        }
        private int GetWordIndex(TileControl tile)
        {
            return ((WordsearchTileData)tile.ObjectData).WordIndex;
        }
        private bool GetIsRemoved(TileControl tile)
        {
            return ((WordsearchTileData)tile.ObjectData).IsRemoved;
        }
        private int GetWordIndex(LabelControl tile)
        {
            return ((Core.ObjectDatas.Label.WordsearchLabelData)tile.ObjectData).WordIndex;
        }
        #endregion
        #region Layout
        private double labelOffset;
        private double maxLabelHeight;
        private double labelHeight;
        private double displayWordOffset;
        private double gridToAnswerListGap = 50;
        private double removeWidth;
        protected override void InitializeLayout()
        {
            displayWordOffset = 0;
            double gridTotalWidth = tileSize.Width * Columns;
            double gridTotalHeight = tileSize.Height * Rows;
            // Splits the grid height evenly among the labels. It is the height limit used when
            // each label is measured.
            this.maxLabelHeight = gridTotalHeight / this.labels.Count;
            #region Layout word and remove clue list
            if (HasAreaForRemovedWords)
            {
                // The first pass sizes the array as the highest WordIndex plus one, taken over
                // every tile. The second pass counts letters per word, only among tiles that are
                // part of a word.
                int removalOptions = 0;
                foreach (TileControl tileC in tiles)
                {
                    if (GetWordIndex(tileC) >= removalOptions)
                    {
                        removalOptions = GetWordIndex(tileC) + 1;
                    }
                }
                int[] wordCount = new int[removalOptions];
                int longestWordLimit = 0;
                foreach (TileControl tileC in tiles)
                {
                    if (GetIsPartOfWord(tileC))
                    {
                        wordCount[GetWordIndex(tileC)] = wordCount[GetWordIndex(tileC)] + 1;
                        if (wordCount[GetWordIndex(tileC)] > longestWordLimit)
                        {
                            longestWordLimit = wordCount[GetWordIndex(tileC)];
                        }
                    }
                }
                // For example, words of 4 and 6 letters with 40-wide tiles give 50 + 6 × 40 = 290.
                this.removeWidth = this.gridToAnswerListGap + (longestWordLimit * tileSize.Width);
            }
            if (HasAreaForWordClues)
            {
                foreach (LabelControl label in labels)
                {
                    // Each label is measured with unlimited width. labelHeight ends up as the last
                    // label's height, and every label is then given that height and the widest
                    // width plus the 50 gap.
                    label.ForceMeasure(double.PositiveInfinity, true, maxLabelHeight, true);
                    labelHeight = label.Height;
                    double thisWidth = label.Width + gridToAnswerListGap;
                    if (thisWidth > displayWordOffset)
                    {
                        displayWordOffset = thisWidth;
                    }
                }
                foreach (LabelControl label in labels)
                {
                    label.Height = labelHeight;
                    label.Width = displayWordOffset;
                }
                // Centres the label stack on the grid. For example, a grid 400 high with 5 labels
                // 30 high gives (400 − 150) / 2 = 125.
                this.labelOffset = (gridTotalHeight - (labels.Count * labelHeight)) / 2;
            }
            else
            {
                displayWordOffset = 0;
            }
            panelSize = new Size(gridTotalWidth + displayWordOffset + removeWidth, gridTotalHeight);
            #endregion
        }
        #endregion
        #region StandardPanelMethods
        protected override void TargetControl(LabelControl label)
        {
            // Labels stack in WordIndex order from labelOffset downward, at the left edge.
            label.TargetPosition = new Point(0, labelOffset + (labelHeight * GetWordIndex(label)));
        }
        protected override void TargetControl(TileControl tile)
        {
            if (GetIsRemoved(tile))
            {
                // A removed tile goes to row WordIndex, at column LetterIndex past the grid and
                // the 50 gap. For example, a clue column of 200, 40-wide tiles, 10 columns and
                // letter 2 give 200 + 480 + 50 = 730.
                tile.TargetPosition = new Point(displayWordOffset + (tileSize.Width * (Columns + GetLetterIndex(tile))) + gridToAnswerListGap, GetWordIndex(tile) * tileSize.Height);
            }
            else
            {
                // Grid tiles are shifted right by the clue column width.
                tile.TargetPosition = new Point(displayWordOffset + (GetGridX(tile) * tileSize.Width), GetGridY(tile) * tileSize.Height);
            }
        }
        #endregion
        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode, 0, null);
        }
        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.Together, animationMode, includeTiles, includeNonTiles, soundMode, null);
        }
    }
    #endregion
}
