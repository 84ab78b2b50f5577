/*
 * Builds a pairs board. Build takes an index list from DoubleAndShuffle, which fills a series of
 * twice the item count and shuffles it, then adds one face-down tile per entry, using the entry
 * both as the item index and as the PaletteIndex. Tile numbers by grid position appear only if
 * that option is on. Configure sizes the grid for twice the item count through
 * BuildHelper.CalculateGridLayout and honours any forced columns or rows. Tiles are hidden at
 * start, and the theme must offer square tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class PairsObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        /// <summary>
        /// Delay option from 1 to 10, default 2, offered through GetOptions.
        /// </summary>
        private readonly SpinGameOption delayProperty =
            new SpinGameOption(Xml.DelayProperty, 2, Resources.GameDelayOnItem, 1, 10);

        private readonly CheckGameOption numbersProperty =
            new CheckGameOption(Xml.NumberProperty, false, Resources.OptionShowNumbers);

        private readonly PairOfSpinsGameOption columnsAndRowsProperty =
            new PairOfSpinsGameOption(Xml.ColumnsAndRowsProperty, 0, 0, Resources.OptionColumns, Resources.OptionRows,
                                      0, 25, 0, 25, Resources.OptionAuto);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { delayProperty, numbersProperty, columnsAndRowsProperty };
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The DoubleAndShuffle branch calls ShuffleList without a seed, which reshuffles until
            // the order differs from the plain series.
            var itemIndexes = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, ShuffleEnum.DoubleAndShuffle);

            for (var ii = 0; ii < itemIndexes.Count; ii++)
            {
                var itemIndex = itemIndexes[ii];
                var contentItem = Game.ContentData.Items[itemIndex];
                // Numbers follow tile position ii rather than the item, so tiles built from the
                // same item still carry different numbers.
                var text = numbersProperty.Value ? (ii + 1).ToString() : null;

                // PaletteIndex equals the item index, so tiles built from the same item share a
                // palette index.
                var backTileData =
                    new ObjectDatas.Tile.GridTileData(contentItem.Text, text, contentItem.Image, null, ii, FaceEnum.Back)
                        {
                            PaletteIndex = itemIndex,
                        };
                Game.ViewModel.Tiles.Add(backTileData);
            }
        }

        public void Configure(IObjectPanel panel)
        {
            var rows = columnsAndRowsProperty.Value.Y;
            var columns = columnsAndRowsProperty.Value.X;

            // Items.Count * 2 matches the length*2 series that DoubleAndShuffle fills. For
            // example, 6 items give 12 tiles and, with columns and rows both on auto, the
            // predefined 4x3 layout without bonding.
            var layout = BuildHelper.CalculateGridLayout(
                Game.ContentData.Items.Count * 2, columns, rows, BondingAllowedEnum.BondingAllowed);

            var gridPanel = (IGridObjectPanel)panel;
            gridPanel.Rows = layout.Rows;
            gridPanel.Columns = layout.Columns;
            gridPanel.Bonding = layout.Bonding;
        }

        public Type ObjectPanelType { get { return typeof(IGridObjectPanel); } }
        public bool IsTilesVisibleAtStart { get { return false; } }
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { SquareTile = true };
        }
    }
}
