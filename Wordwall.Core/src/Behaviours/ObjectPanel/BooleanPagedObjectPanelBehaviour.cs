/*
 * Build runs once per page. Each run lists the first group's items as true and the second group's
 * as false, picks one statement through an order kept across calls, and adds both answer labels,
 * the statement's tile and its three places. The shuffle option is offered through GetOptions, and
 * Configure does nothing.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    /// <summary>
    /// True/false one statement per page: the true items come first, then the false ones (or a
    /// shuffled order of all of them), and each page has the statement's tile with its neutral,
    /// true and false places and the two answer labels.
    /// </summary>
    class BooleanPagedObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly CheckGameOption shuffleProperty = new CheckGameOption(Properties.Xml.ShuffleProperty, false, Resources.OptionShuffle);
        /// <summary>
        /// Maps a page index to an index into the combined statement list. It is made on the first
        /// Build and then kept.
        /// </summary>
        private List<int> shuffle;

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { shuffleProperty };
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            GroupData groupData = (GroupData)Game.ContentData;
            var plusAndMinuses = new List<Tuple<bool, Item>>();
            // Items[0] holds the true statements and Items[1] the false ones, so the content needs
            // at least two groups.
            foreach (var plus in groupData.Items[0].Items)
            {
                plusAndMinuses.Add(new Tuple<bool, Item>(true, plus));
            }
            foreach (var minus in groupData.Items[1].Items)
            {
                plusAndMinuses.Add(new Tuple<bool, Item>(false, minus));
            }
            // One order for every page, so each statement appears on exactly one page.
            if (shuffle == null)
            {
                // Made from the statement count, the shuffle option's value and a seed taken from
                // the game's hash code.
                shuffle = BuildHelper.CreateShuffleList(plusAndMinuses.Count, shuffleProperty.Value, Game.GetHashCode());
            }
            var plusLabel = new BooleanLabelData(groupData.Text1, true);
            Game.ViewModel.Labels.Add(plusLabel);
            var minusLabel = new BooleanLabelData(groupData.Text2, false);
            Game.ViewModel.Labels.Add(minusLabel);

            // With 3 true and 2 false statements the list is T1, T2, T3, F1, F2. If shuffle[3] is
            // 3, page 3 shows F1. A page index past the list's end has no entry in shuffle.
            var plusAndMinus = plusAndMinuses[shuffle[pageIndex]];
            // The tile carries whether its statement is true, along with both label texts.
            var tile = new BooleanTileData(plusAndMinus.Item2, 0, plusAndMinus.Item1, plusLabel.Text, minusLabel.Text);
            // The neutral place (null) is added before the tile, and the true and false places
            // after it.
            Game.ViewModel.Places.Add(new BooleanPlaceData(tile, 0, null));
            Game.ViewModel.Tiles.Add(tile);
            Game.ViewModel.Places.Add(new BooleanPlaceData(tile, 0, true));
            Game.ViewModel.Places.Add(new BooleanPlaceData(tile, 0, false));
        }

        public bool IsTilesVisibleAtStart
        {
            get { return false; }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities { SquareTile = true, TileTopText = true };
        }

        public void Configure(IObjectPanel panel)
        {
        }

        public Type ObjectPanelType
        {
            get { return typeof(IBooleanObjectPanel); }
        }
    }
}
