/*
 * Builds a numbered grid. Each content item becomes one face-up tile labelled 1, 2, 3… by its grid
 * position and carries the item's text and image; the item order is shuffled only if that option
 * is on. Tiles are hidden at start, and the theme must offer square tiles. Configure sizes the
 * grid panel from the item count and the columns-and-rows option through
 * BuildHelper.CalculateGridLayout, separately from Build, so both rely on Items.Count staying the
 * same between the two calls.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class NumberObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        /// <summary>
        /// Both values run from 0 to 25, and 0 means auto. CalculateGridLayout uses columns
        /// whenever it is nonzero and derives rows from it, so the rows value only counts when
        /// columns is 0.
        /// </summary>
        private PairOfSpinsGameOption columnsAndRowsProperty =
            new PairOfSpinsGameOption(Xml.ColumnsAndRowsProperty, 0, 0, Resources.OptionColumns, Resources.OptionRows,
                                      0, 25, 0, 25, Resources.OptionAuto);

        private CheckGameOption shuffleProperty =
            new CheckGameOption(Xml.ShuffleProperty, false, Resources.OptionShuffle);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { shuffleProperty, columnsAndRowsProperty };
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var itemIndexes = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, shuffleProperty.Value);

            for (var ii = 0; ii < Game.ContentData.Items.Count; ii++)
            {
                // itemIndexes maps grid position to item, so the number label follows the tile's
                // position, not the content order.
                var contentItem = Game.ContentData.Items[itemIndexes[ii]];
                var tileData = new GridTileData(
                    (ii + 1).ToString(), contentItem.Text, null, contentItem.Image, ii, FaceEnum.Front);
                Game.ViewModel.Tiles.Add(tileData);
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { SquareTile = true };
        }

        public void Configure(IObjectPanel panel)
        {
            var rows = columnsAndRowsProperty.Value.Y;
            var columns = columnsAndRowsProperty.Value.X;

            // With both values at 0 and fewer than 21 items the predefined table is used, so 7
            // items give 3x3 with even bonding. Otherwise the layout is calculated: 30 items give
            // 6 columns by 5 rows, and rows set to 4 with columns at 0 turn 10 items into 3
            // columns.
            var layout = BuildHelper.CalculateGridLayout(
                Game.ContentData.Items.Count, columns, rows, BondingAllowedEnum.BondingAllowed);

            var gridPanel = (IGridObjectPanel)panel;
            gridPanel.Rows = layout.Rows;
            gridPanel.Columns = layout.Columns;
            gridPanel.Bonding = layout.Bonding;
        }

        public Type ObjectPanelType { get { return typeof(IGridObjectPanel); } }
        public bool IsTilesVisibleAtStart { get { return false; } }
    }
}
