/*
 * Builds a two-handed sketch carousel in which every content item yields a left tile and a right
 * tile with the same position index. Items are placed in an order that the player can choose to
 * shuffle, through the shuffle option that GetOptions returns. Build sets the shared
 * CarouselPosition range to one step per item. Configure resets the panel offset to zero and
 * stores the panel in that same CarouselPosition, so one object holds both the bounds and the
 * panel.
 */
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ContentDatas.Interfaces;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;
using System.Linq;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class DoubleSketchCarouselObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
	{
		/// <summary>
		/// Supplied by the constructor's caller and written by both Build (range) and Configure
		/// (panel), so the same instance must be passed in for these to line up.
		/// </summary>
		private readonly CarouselPosition carouselPosition;
		protected readonly CheckGameOption shuffleProperty = new CheckGameOption(Properties.Xml.ShuffleProperty, false, Resources.OptionShuffle, true);

		/// <summary>
		/// Initializes a new instance of the <see cref="DoubleSketchCarouselObjectPanelBehaviour"/> class.
		/// </summary>
		public DoubleSketchCarouselObjectPanelBehaviour(CarouselPosition carouselPosition) {
			this.carouselPosition = carouselPosition;
		}

		/// <summary>
		/// Gets a value indicating whether the tiles are visible in this state.
		/// </summary>
		public bool IsTilesVisibleAtStart {
			get { return false; }
		}

		/// <summary>
		/// Gets the type of the object panel.
		/// </summary>
		/// <value>
		/// The type of the object panel.
		/// </value>
		public Type ObjectPanelType {
			get { return typeof(IDoubleCarouselObjectPanel); }
		}

		/// <inheritdoc/>
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex) {
			var list = Game.ContentData.Items;
			// Seeded with the game's hash code. Example: with 3 items and indexes {2,0,1},
			// position 0 gets item 2 as a Left and a Right tile, and 3 items give 6 tiles in
			// total.
			var indexes = BuildHelper.CreateShuffleList(list.Count, shuffleProperty.Value, Game.GetHashCode());
			for (var index = 0; index < list.Count; index++) {
				var item = list[indexes[index]];
				var tileData = new DoubleCarouselSketchTileData(item, index, HandEnum.Left);
				Game.ViewModel.Tiles.Add(tileData);
				var tileData2 = new DoubleCarouselSketchTileData(item, index, HandEnum.Right);
				Game.ViewModel.Tiles.Add(tileData2);
			}

			carouselPosition.Minimum = 0;
			// The range is inclusive of the last position, so 5 items give 0 to 4. With no items
			// Maximum becomes -1, below Minimum.
			carouselPosition.Maximum = Game.ContentData.Items.Count - 1;
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel) {
            var carouselObjectPanel = (IDoubleCarouselObjectPanel)panel;
            carouselObjectPanel.Offset = 0;
            carouselPosition.ObjectPanel = carouselObjectPanel;
        }

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements() {
			return new ThemeCapabilities { SquareTile = true, SketchTile = true };
		}

		/// <inheritdoc/>
		public override IEnumerable<GameOption> GetOptions() {
			return new List<GameOption> { shuffleProperty };
		}
	}
}
