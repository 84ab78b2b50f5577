/*
 * Builds a two-sided sorting board from group content. Items of the first group are tagged true
 * and items of the second group false, merged into one list, and optionally shuffled. Each item
 * then becomes one tile with three places: neutral, true and false. The two group texts become
 * labels and are also copied into every tile. The shuffle option is exposed through GetOptions,
 * and its current value is read when Build runs.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Build;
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
    class BooleanObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
    {
        /// <summary>
        /// Defaults to false, so Build keeps all true items before all false items unless the
        /// option is switched on.
        /// </summary>
        private readonly CheckGameOption shuffleProperty = new CheckGameOption(Properties.Xml.ShuffleProperty, false, Resources.OptionShuffle);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { shuffleProperty };
        }

        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            GroupData groupData = (GroupData)Game.ContentData;
            // Item1 is nullable only to match the place flag, which has three states; this list
            // stores only true or false, so Item1.Value below always has a value.
            var plusAndMinuses = new List<Tuple<bool?, Item>>();
            // Build reads Items[0] and Items[1], so the content needs at least two groups; the
            // first group's items become the true answers.
            foreach (var plus in groupData.Items[0].Items)
            {
                plusAndMinuses.Add(new Tuple<bool?, Item>(true, plus));
            }

            foreach (var minus in groupData.Items[1].Items)
            {
                plusAndMinuses.Add(new Tuple<bool?, Item>(false, minus));
            }

            var plusLabel = new BooleanLabelData(groupData.Text1, true);
            Game.ViewModel.Labels.Add(plusLabel);
            var minuslabel = new BooleanLabelData(groupData.Text2, false);
            Game.ViewModel.Labels.Add(minuslabel);

            // shuffle[i] is the source index for position i. For example, with two true items, one
            // false item and the list {2,0,1}, tile 0 gets the false item.
            var shuffle = BuildHelper.CreateShuffleList(plusAndMinuses.Count, shuffleProperty.Value);

            for (int i = 0; i < plusAndMinuses.Count; i++)
            {
                var plusAndMinus = plusAndMinuses[shuffle[i]];

                // The tile carries its correct answer and both label texts; its position i is
                // shared with the three places built for it.
                var tile = new BooleanTileData(plusAndMinus.Item2, i, plusAndMinus.Item1.Value, plusLabel.Text, minuslabel.Text);
                var plus = new BooleanPlaceData(tile, i, true);
                var minus = new BooleanPlaceData(tile, i, false);
                // A null flag gives the neutral place; per tile, Places receives neutral, then
                // true, then false, with the tile added between the first two.
                var transparant = new BooleanPlaceData(tile, i, null);

                Game.ViewModel.Places.Add(transparant);
                Game.ViewModel.Tiles.Add(tile);
                Game.ViewModel.Places.Add(plus);
                Game.ViewModel.Places.Add(minus);
            }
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
