/*
 * Builds an image-reveal board: one grid image from the content's image item, covered by a grid of
 * face-up, margin-free tiles that carry the single items' text. Build and Configure both call
 * GetDimensions, which picks columns and rows from the item count and the image's aspect ratio, so
 * the tile count always equals the panel's columns times rows. Cells left over once every item has
 * a tile get tiles with null text. These are split between the start and end of the order unless
 * the shuffle option, off by default, mixes them in. The content must be SingleWithImageData,
 * because both methods cast to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class ImageRevealObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly CheckGameOption shuffleProperty = new CheckGameOption(Xml.ShuffleProperty, false, Resources.OptionShuffle);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { shuffleProperty };
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var imageItem = ((SingleWithImageData)Game.ContentData).ImageItem;
            var items = ((SingleWithImageData)Game.ContentData).SingleItems;

            var imageData = new GridImageData(imageItem.Image);
            Game.ViewModel.Images.Add(imageData);

            var dimensions = GetDimensions();
            var tileCount = dimensions.Item1 * dimensions.Item2;
            // GetDimensions computes rows by ceiling division, so tileCount is never below the
            // item count and extraItemCount is never negative.
            var extraItemCount = tileCount - items.Count;

            // Passing false gives the plain series 0 to items.Count−1, one index per item.
            var itemIndexes = BuildHelper.CreateShuffleList(items.Count, false);

            // Blank cells, marked -1, alternate between the end and the start: with three extras
            // the first goes to the end, the second to the front and the third to the end, which
            // keeps the items roughly centred.
            for (var ii = 0; ii < extraItemCount; ii++)
            {
                if (ii % 2 == 0)
                {
                    itemIndexes.Add(-1);
                }
                else
                {
                    itemIndexes.Insert(0, -1);
                }
            }

            // Shuffling here also mixes the -1 entries in among the items.
            if (shuffleProperty.Value)
            {
                itemIndexes.Shuffle();
            }

            for (var ii = 0; ii < tileCount; ii++)
            {
                var itemIndex = itemIndexes[ii];

                String text = null;
                // An index of -1 gives a tile whose text stays null.
                if(itemIndex != -1) {
                    text = items[itemIndex].Text;
                }

                var frontTileData = new GridTileData(text, null, ii, FaceEnum.Front) { HasNoMargins = true, };
                Game.ViewModel.Tiles.Add(frontTileData);
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { SquareTile = true, TileHasNoMargins = true };
        }

        public void Configure(IObjectPanel panel)
        {
            // GetDimensions depends only on the content, so this gives the same grid Build filled;
            // Bonding is always None here, whatever the grid helpers might choose.
            var dimensions = GetDimensions();

            var gridObjectPanel = (IGridObjectPanel)panel;
            gridObjectPanel.Columns = dimensions.Item1;
            gridObjectPanel.Rows = dimensions.Item2;
            gridObjectPanel.Bonding = BondingStyleEnum.None;
        }

        public bool IsTilesVisibleAtStart { get { return true; } }
        public Type ObjectPanelType { get { return typeof(IGridObjectPanel); } }



        // Calculate the dimensions such that:
        //   - The item count is close to the image area
        //   - The panel is close to the image aspect ratio
        //
        // In most cases the panel will be roughly square.
        private Tuple<int, int> GetDimensions()
        {
            var imageItem = ((SingleWithImageData)Game.ContentData).ImageItem;
            var items = ((SingleWithImageData)Game.ContentData).SingleItems;
            var aspectRatio = imageItem.Image.AspectRatio;

            // panelLength squared equals item count times aspect ratio, so panelLength columns by
            // count/panelLength rows gives a columns-to-rows ratio equal to the aspect ratio.
            // Math.Max keeps it at least 1, so zero items never cause a division by zero.
            var panelLength = Math.Max(1.0, Math.Sqrt(items.Count * aspectRatio));

            var panelWidth = (int)Math.Floor(panelLength);
            // Each diff is the item count minus the cells in a grid of that width, so it is zero
            // or negative and its size is the number of blank cells.
            var panelWidthRowDiff = items.Count - panelWidth * ((items.Count + panelWidth - 1) / panelWidth);

            var panelWidthAlt = (int)Math.Ceiling(panelLength);
            var panelWidthAltRowDiff = items.Count - panelWidthAlt * ((items.Count + panelWidthAlt - 1) / panelWidthAlt);

            // The width, floor or ceiling, that leaves fewer blank cells wins. For example, 7
            // items at ratio 1 give a length of 2.65: width 2 wastes 1 cell (2x4) and width 3
            // wastes 2 (3x3), so the result is 2 columns by 4 rows.
            if (Math.Abs(panelWidthRowDiff) < Math.Abs(panelWidthAltRowDiff))
            {
                return new Tuple<int, int>(
                    panelWidth, (items.Count + panelWidth - 1) / panelWidth);
            }

            if (Math.Abs(panelWidthRowDiff) > Math.Abs(panelWidthAltRowDiff))
            {
                return new Tuple<int, int>(
                    panelWidthAlt, (items.Count + panelWidthAlt - 1) / panelWidthAlt);
            }

            // On a tie, which includes the case where panelLength is whole, the nearest width is
            // used: 10 items at ratio 1.6 give a length of 4, so 4 columns by 3 rows with 2 blank
            // cells.
            var panelWidthRound = (int)Math.Round(panelLength);
            return new Tuple<int, int>(
                panelWidthRound, (items.Count + panelWidthRound - 1) / panelWidthRound);
        }
    }
}
