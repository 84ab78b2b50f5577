/*
 * Sets up a group-sorting board with one unsorted area and a grid of slots for every group, then
 * creates one tile for each non-empty item. Build reads the group content and adds places, labels
 * and tiles to the shared view model. It makes a first pass over the groups to size the grid and
 * count the tiles, and a second pass to create the tiles. Tiles start hidden.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    using System;
    using Behaviours.Helpers;
    using ObjectDatas;
    using ObjectDatas.Label;
    using ObjectDatas.Place;
    using ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.ContentDatas;
    using View;
    using Localization;

    internal class GroupListSortObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        public void Configure(IObjectPanel panel)
        {
        }

        public Type ObjectPanelType => typeof(IGroupListSortObjectPanel);

        /// <summary>
        /// Adds the unsorted place and its label first, so they come before any group's place or
        /// label in the view model lists.
        /// </summary>
        public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
        {
            var unsortedPlace = new GroupListSortPlaceData();
            Game.ViewModel.Places.Add(unsortedPlace);

            var unsortedLabel = new GroupListSortLabelData(Resources.GameLabelUnsorted);
            Game.ViewModel.Labels.Add(unsortedLabel);

            var groupItems = ((GroupData)Game.ContentData).GroupItems;

            var groupCount = groupItems.Count;
            var maxItemsPerGroup = 0;
            var itemCount = 0;
            for (var groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                var label = new GroupListSortLabelData(groupIndex, groupItems[groupIndex].Text);
                Game.ViewModel.Labels.Add(label);

                var group = groupItems[groupIndex];

                // Only non-empty items become tiles, so only they count toward a group's size and
                // toward the total tile count.
                var filledInItems = 0;
                foreach (Item item in group.Items)
                {
                    if (!item.IsEmpty)
                    {
                        filledInItems += 1;
                    }
                }

                if (filledInItems == 1 && group.Items.Count == 1 && group.Items[0].IsEmpty)
                {
                    filledInItems = 0;
                }

                if (filledInItems > maxItemsPerGroup)
                {
                    maxItemsPerGroup = filledInItems;
                }

                itemCount += filledInItems;
            }

            // Every group gets the same number of slots, set by the largest group. For example,
            // groups with 3 and 5 filled items produce 2 × 5 = 10 group places, plus the unsorted
            // place.
            for (var groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < maxItemsPerGroup; itemIndex++)
                {
                    var place = new GroupListSortPlaceData(groupIndex, itemIndex);
                    Game.ViewModel.Places.Add(place);
                }
            }

            // The list holds one entry for each tile, and tileIndex walks through it in group
            // order, so every tile takes the next entry.
            var shuffleList = BuildHelper.CreateShuffleList(itemCount, true, 0);
            var tileIndex = 0;


            for (var groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                var group = groupItems[groupIndex].Items;
                // itemIndex counts only filled items, so a tile's slot index ignores any empty
                // items before it in its group.
                var itemIndex = 0;

                foreach (Item item in group)
                {
                    if (!item.IsEmpty)
                    {
                        int shuffledIndex = shuffleList[tileIndex];
                        // Each tile keeps its source group and its position within that group, and
                        // also gets its shuffled index.
                        var tile = new GroupListSortTileData(item, shuffledIndex, groupIndex, itemIndex, TileShapeEnum.Square);
                        Game.ViewModel.Tiles.Add(tile);
                        itemIndex += 1;
                        tileIndex += 1;
                    }
                }
            }
        }

        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities
            {
                SquareTile = true,
                PlaceControl = true,
                LabelControl = true
            };
        }

        /// <summary>
        /// The board is built with tiles hidden at first.
        /// </summary>
        public bool IsTilesVisibleAtStart => false;
    }
}
