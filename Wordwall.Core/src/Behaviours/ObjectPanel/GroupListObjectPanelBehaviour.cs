/*
 * Builds a grid with one row per group, sized to the largest group's count of non-empty items.
 * Each group gets a label, and each non-empty item gets a tile. When not shuffling, a tile sits in
 * its own group row at its position among that group's non-empty items. When shuffling, tiles are
 * spread over shuffled grid cells, but each tile still records its home group and index. Finally
 * the tile list is sorted by MarkingOrder. Face and shuffle mode come from the constructor, and no
 * options are offered.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class GroupListObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
	{
		private ObjectDatas.Tile.Enumerations.FaceEnum frontOrBack;
		private ObjectDatas.Tile.Enumerations.ShuffleEnum shuffleMode;

		public GroupListObjectPanelBehaviour(ObjectDatas.Tile.Enumerations.FaceEnum frontOrBack, ObjectDatas.Tile.Enumerations.ShuffleEnum shuffleMode)
		{
			this.frontOrBack = frontOrBack;
			this.shuffleMode = shuffleMode;
		}

		public void Configure(IObjectPanel panel)
		{
			// The cast is the only step; nothing is set on the panel.
			var gameControl = (IGroupListObjectPanel)panel;
		}

		public Type ObjectPanelType
		{
			get { return typeof(IGroupListObjectPanel); }
		}

		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			// The shape is fixed, so themeCapabilities is ignored.
			var shape = TileShapeEnum.Square; // always square
			var groupItems = ((GroupData)Game.ContentData).GroupItems;
			int groupCount = groupItems.Count;
			int maxItemCount = 0;
			int totalItemCount = 0;
			for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
			{
				var label = new GroupListLabelData(groupIndex, groupItems[groupIndex].Text);
				Game.ViewModel.Labels.Add(label);
				int itemCount = 0;
				foreach (var item in groupItems[groupIndex].Items)
				{
					if (!item.IsEmpty)
					{
						itemCount++;
					}
				}
				if (itemCount == 1 && groupItems[groupIndex].Items.Count == 1 && groupItems[groupIndex].Items[0].IsEmpty) // bit of a hack
				{
					itemCount = 0;
				}
				if (itemCount > maxItemCount)
				{
					maxItemCount = itemCount;
				}
				totalItemCount += itemCount;
			}

			// Creates groupCount × maxItemCount places. For example, groups with 2, 4 and 1 items
			// give 3 × 4 = 12 places for 7 tiles.
			for (int row = 0; row < groupCount; row++)
			{
				for (int column = 0; column < maxItemCount; column++)
				{
					var place = new GroupListPlaceData(row, column);
					Game.ViewModel.Places.Add(place);
				}
			}

			// The list spans every cell, not just the tiles, so shuffled tiles can leave gaps
			// anywhere. Entry 9 with maxItemCount 4 maps to row 2, column 1.
			var shuffle = BuildHelper.CreateShuffleList(groupCount * maxItemCount, shuffleMode);
			int shuffleIndex = 0;
			for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
			{
				var items = groupItems[groupIndex].Items;
				// itemIndex counts only non-empty items, so empty items leave no column gaps in
				// the unshuffled layout.
				int itemIndex = 0;
				foreach (var item in items)
				{
					if (!item.IsEmpty)
					{
						int row, column;
						if (shuffleMode == ObjectDatas.Tile.Enumerations.ShuffleEnum.Shuffle)
						{
							row = shuffle[shuffleIndex] / maxItemCount;
							column = shuffle[shuffleIndex] % maxItemCount;
						}
						else
						{
							row = groupIndex;
							column = itemIndex;
						}

						var tile = new GroupListTileData(item, row, column, groupIndex, itemIndex, frontOrBack, shape);
						Game.ViewModel.Tiles.Add(tile);
						itemIndex++;
						shuffleIndex++;
					}
				}
			}

			// The cast requires every tile in Tiles to be a GroupListTileData.
			Game.ViewModel.Tiles.Sort(delegate(TileData t1, TileData t2) {
				return ((GroupListTileData)t1).MarkingOrder.CompareTo(((GroupListTileData)t2).MarkingOrder);
			});
		}

		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { SquareTile = true, PlaceControl = true, LabelControl = true };
		}

		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
