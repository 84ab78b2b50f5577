/*
 * Lays out a higher-or-lower round. Build takes up to the max-items count of content items, in
 * shuffled or content order, and adds a tile and a place with the same index to the view model for
 * each one. Only the first tile starts face up, as the example, and tiles are hidden at start. The
 * theme must offer square tiles, place controls and bottom text, and Configure casts the panel to
 * IHigherOrLowerObjectPanel.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class HigherOrLowerObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly CheckGameOption shuffleProperty = new CheckGameOption(Xml.ShuffleProperty, true, Resources.OptionShuffle);

        private readonly CheckGameOption showValueProperty = new CheckGameOption(Xml.ShowValuesProperty, true, Resources.OptionShowValues);

        /// <summary>
        /// Build treats 0, the default, as all items; the spin runs from 0 to 100.
        /// </summary>
        private readonly SpinGameOption maxItemsGameOption =
            new SpinGameOption(Xml.MaxItemsProperty, 0, Resources.OptionMaxItems, 0, 100, Resources.OptionAll);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { shuffleProperty, showValueProperty, maxItemsGameOption };
        }

        public void Configure(IObjectPanel panel)
        {
            var higherOrLowerPanel = (IHigherOrLowerObjectPanel)panel;
        }

        public Type ObjectPanelType { get { return typeof(IHigherOrLowerObjectPanel); } }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // With shuffling on and two or more items, BuildHelper reshuffles until the order
            // differs from 0,1,2,…; with it off the list stays in content order.
            var itemIndexes = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, shuffleProperty.Value);

            // Insert the example item first.
            var maxCount = maxItemsGameOption.Value == 0 ? Game.ContentData.Items.Count : Math.Min(Game.ContentData.Items.Count, maxItemsGameOption.Value);
            // maxCount caps the number of tiles: 12 items with the option at 5 give 5 tiles, and
            // at 0 or 20 give all 12.
            for (var ii = 0; ii < maxCount; ii++)
            {
                var itemIndex = itemIndexes[ii];
                var item = Game.ContentData.Items[itemIndex];

                var isExample = ii == 0;
                // Only ii 0 is built with FaceEnum.Front; the show-values option is passed to
                // every tile.
                var tileData = new HigherOrLowerTileData(item, ii, isExample ? FaceEnum.Front : FaceEnum.Back, showValueProperty.Value);
                Game.ViewModel.Tiles.Add(tileData);

                // The place shares index ii with its tile, so the tile and place lists grow in
                // step.
                var placeData = new HigherOrLowerPlaceData(ii);
                Game.ViewModel.Places.Add(placeData);
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { SquareTile = true, PlaceControl = true, TileBottomText = true };
        }

        public bool IsTilesVisibleAtStart { get { return false; } }
    }
}
