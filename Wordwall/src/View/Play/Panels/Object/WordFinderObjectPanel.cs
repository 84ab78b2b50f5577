/*
 * Lays out a word-finder board with three parts: a grid of letter tiles, a row for the letters
 * picked into the current answer, and a wrapping container of found solutions with a label above
 * it. InitializeLayout works out the grid shape from the game mode and letter count. It lets
 * TrySplitLayouts choose between solutions below the grid or to its right, then sizes places and
 * labels from that choice. TargetControls positions the container and centres the answer row. The
 * TargetControl overrides then place letters by grid cell or answer index and hand solution tiles
 * to the container.
 */
using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Panels.Containers;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class WordFinderObjectPanel : ObjectPanel, IWordFinderObjectPanel
    {
        private const double LabelGap = 80.0;
        private const double LabelHeight = 80.0;
        private const double LetterGap = 20.0;
        private const double ContainerPadding = 10.0;
        private const double PlacePadding = 1;

        /// <summary>
        /// Arranges the solution tiles itself. It is created on the first layout with that layout's
        /// container size and reused afterwards.
        /// </summary>
        private WrapContainer solutionContainer;

        private int numberOfRows;
        private int numberOfColumns;

        private double containerWidth;
        private double containerHeight;

        private double letterPanelWidth;
        private double letterPanelHeight;

        private double letterTileWidth;
        private double letterTileHeight;

        private double letterPlaceWidth;
        private double letterPlaceHeight;

        /// <summary>
        /// Left edge of the centred answer row, stored without chipPanelOffset because
        /// TargetControl adds it back.
        /// </summary>
        private double answerPlacement;
        private double answerGap;

        private double placeXOffset;
        private double placeYOffset;

        public WordFinderGameModeEnum GameMode { get; set; }

        private WordFinderTileData GetData(TileControl tile)
        {
            return (WordFinderTileData)tile.ObjectData;
        }

        private WordFinderLabelData GetData(LabelControl tile)
        {
            return (WordFinderLabelData)tile.ObjectData;
        }

        private WordFinderPlaceData GetData(PlaceControl place)
        {
            return (WordFinderPlaceData)place.ObjectData;
        }

        protected override void InitializeLayout()
        {
            int letters = tiles.Count(t => GetData(t).Type == WordFinderEnum.LetterTile);

            // Boggle needs a square grid of 9 to 81 letters. Other modes use a single row and
            // reserve answerGap for the answer row and a label.
            if (GameMode == WordFinderGameModeEnum.Boggle)
            {
                numberOfRows = IntSqrt(letters);
                answerGap = 0;
            }
            else
            {
                numberOfRows = 1;
                answerGap = tileSize.Height + LetterGap + LabelHeight;
            }

            // Integer division; in Boggle, 16 letters give 4 rows of 4 columns.
            numberOfColumns = letters / numberOfRows;

            letterTileWidth = tileSize.Width;
            letterTileHeight = tileSize.Height;
            // Places are 2 units larger than tiles and are shifted back by PlacePadding, leaving a
            // 1-unit border on every side of the tile.
            letterPlaceWidth = letterTileWidth + 2;
            letterPlaceHeight = letterTileHeight + 2;

            // n tiles with n - 1 gaps between them: 4 tiles of 100 give 4 × 100 + 3 × 20 = 460.
            letterPanelWidth = (letterTileWidth * numberOfColumns) + ((numberOfColumns - 1) * LetterGap);
            letterPanelHeight = (letterTileHeight * numberOfRows) + ((numberOfRows - 1) * LetterGap);

            TrySplitLayouts(TrySolutionsBelow, TrySolutionsRight);

            // Answer places are sized from the containerWidth and containerHeight that
            // TrySplitLayouts has just chosen.
            foreach (var place in places)
            {
                if (GetData(place).Type == WordFinderEnum.LetterTile)
                {
                    place.Width = letterPlaceWidth;
                    place.Height = letterPlaceHeight;
                }
                else
                {
                    place.Width = containerWidth;
                    place.Height = containerHeight;
                }
            }

            if (solutionContainer == null)
            {
                solutionContainer = new WrapContainer(containerWidth, containerHeight, ContainerPadding, ContainerOrientation.Horizontal, 0, 0);
                solutionContainer.ShowObjectsOutsideBoundaries = false;
            }

            foreach (var label in labels)
            {
                label.Width = containerWidth;
                label.Height = LabelHeight;
                label.Alignment = TextAlignment.Center;
            }
        }

        /// <summary>
        /// The container is 9 tiles plus one gap wide and 2 tiles plus one gap tall. It is centred
        /// horizontally and stacked under the grid, the answer row and the label.
        /// </summary>
        private bool TrySolutionsBelow()
        {
            containerWidth = letterTileWidth * 9 + LetterGap;
            containerHeight = letterTileHeight * 2 + LetterGap;

            panelSize.Width = letterPanelWidth;
            panelSize.Height = letterPanelHeight + LabelGap + answerGap + LabelHeight + containerHeight;

            placeXOffset = panelSize.Width / 2 - containerWidth / 2;
            placeYOffset = letterPanelHeight + LabelGap + answerGap + LabelHeight;

            return true;
        }

        /// <summary>
        /// The container sits beside the grid, 3 tiles plus one gap wide, filling the grid height
        /// below an 80-unit label.
        /// </summary>
        private bool TrySolutionsRight()
        {
            panelSize.Height = letterPanelHeight;
            containerWidth = letterTileWidth * 3 + LetterGap;
            containerHeight = letterPanelHeight - LabelHeight;
            panelSize.Width = letterPanelWidth + LabelGap + containerWidth;

            placeXOffset = letterPanelWidth + LabelGap;
            placeYOffset = LabelHeight;

            return true;
        }

        protected override void TargetControls()
        {
            int solutionCount = tiles.Count(t => GetData(t).IsPartOfAnswer);

            // Set position before adding letters.
            solutionContainer.UpdatePosition(new Point(chipPanelOffset + placeXOffset, placeYOffset));

            double mid = panelSize.Width / 2;
            // Span of the answer row: n tiles and n - 1 gaps. With a 460-wide panel and 3 tiles of
            // 100, the span is 340 and the row starts 60 from the left.
            double width = (solutionCount - 1) * (letterTileWidth + LetterGap) + letterTileWidth;

            answerPlacement = mid - (width / 2) - chipPanelOffset;

            base.TargetControls();
            // Runs last so the container arranges the solution tiles handed to it by then.
            solutionContainer.TargetControls();
        }


        protected override void TargetControl(TileControl tile)
        {
            var data = GetData(tile);

            switch (data.Type)
            {
                case WordFinderEnum.Solution:
                    // Solution tiles get no position here; the container places them.
                    solutionContainer.AddControl(tile);
                    break;
                case WordFinderEnum.LetterTile:
                    if (data.IsPartOfAnswer)
                    {
                        // Answer letters sit one row down, offset by index × (tile width + gap)
                        // from answerPlacement. Value throws if PositionInAnswer is empty, so
                        // every tile marked as part of the answer needs one.
                        int index = data.PositionInAnswer.Value;
                        tile.TargetPosition = new Point(chipPanelOffset + (index) * (letterTileWidth + LetterGap) + answerPlacement, letterTileHeight + LetterGap);
                    }
                    else
                    {
                        int x = data.X;
                        int y = data.Y;
                        tile.TargetPosition = new Point(chipPanelOffset + (x) * (letterTileWidth + LetterGap), (y) * (letterTileHeight + LetterGap));
                    }
                    break;
            }
        }

        protected override void TargetControl(PlaceControl place)
        {
            var data = GetData(place);

            switch (data.Type)
            {
                case WordFinderEnum.LetterTile:
                    int yIndex = data.YPosition;
                    int xIndex = data.XPosition;
                    // Shifted by PlacePadding so the place, 2 units larger, surrounds the tile in
                    // that cell.
                    place.TargetPosition = new Point(chipPanelOffset + (xIndex) * (letterTileWidth + LetterGap) - PlacePadding, yIndex * (letterTileHeight + LetterGap) - PlacePadding);
                    break;
                case WordFinderEnum.Solution:
                    place.TargetPosition = new Point(chipPanelOffset + placeXOffset, placeYOffset);
                    break;
            }
        }

        protected override void TargetControl(LabelControl label)
        {
            var type = GetData(label).Type;

            // Only target Answer Container label. Letters Label is static.            
            if (type == WordFinderEnum.Solution)
                label.TargetPosition = new Point(chipPanelOffset + placeXOffset, placeYOffset - label.ActualHeight);
        }

        protected override void RemoveControl(TileControl tile)
        {
            // Every removed tile is passed to the container, whatever its type.
            solutionContainer.RemoveControl(tile);
        }        

        /// <summary>
        /// Accepts only perfect squares from 9 to 81 (sides 3 to 9); anything else, including 0 and
        /// 4, throws ArgumentOutOfRangeException.
        /// </summary>
        private int IntSqrt(int x)
        {
            for (int v = 3; v < 10; v++)
                if (v * v == x)
                    return v;

            throw new ArgumentOutOfRangeException();
        }

        #region Commands

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }
        
        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }

        #endregion
    }
}
