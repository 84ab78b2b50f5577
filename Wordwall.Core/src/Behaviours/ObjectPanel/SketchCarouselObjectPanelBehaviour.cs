/*
 * Builds a single sketch carousel with one tile per content item, in an order the player can
 * choose to shuffle. Build sets the shared CarouselPosition range to one step per item. Configure
 * resets the carousel panel's offset to zero and stores the panel in that same CarouselPosition,
 * so the bounds and the panel sit on one object. Unlike the two-handed version, the theme only has
 * to support sketch tiles.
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
	internal class SketchCarouselObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
	{
		/// <summary>
		/// Supplied by the constructor's caller. Build writes its Minimum and Maximum, and
		/// Configure writes its ObjectPanel, so the two calls meet on this instance.
		/// </summary>
		private readonly CarouselPosition carouselPosition;
		protected readonly CheckGameOption shuffleProperty = new CheckGameOption(Properties.Xml.ShuffleProperty, false, Resources.OptionShuffle, true);

		/// <summary>
		/// Initializes a new instance of the <see cref="SketchCarouselObjectPanelBehaviour"/> class.
		/// </summary>
		public SketchCarouselObjectPanelBehaviour(CarouselPosition carouselPosition) {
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
			get { return typeof(ICarouselObjectPanel); }
		}

		/// <inheritdoc/>
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex) {
			var list = Game.ContentData.Items;
			// Seeded with the game's hash code. Example: with 4 items and indexes {3,1,0,2},
			// position 0 shows item 3 and position 3 shows item 2.
			var indexes = BuildHelper.CreateShuffleList(list.Count, shuffleProperty.Value, Game.GetHashCode());
			for (var index = 0; index < Game.ContentData.Items.Count; index++) {
				var item = list[indexes[index]];
				var tileData = new CarouselSketchTileData(item, index);
				Game.ViewModel.Tiles.Add(tileData);
			}

			carouselPosition.Minimum = 0;
			// The range is inclusive, so 4 items give 0 to 3. With no items Maximum becomes -1,
			// below Minimum.
			carouselPosition.Maximum = Game.ContentData.Items.Count - 1;
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel) {
            var carouselObjectPanel = (ICarouselObjectPanel)panel;
            carouselObjectPanel.Offset = 0;
            carouselPosition.ObjectPanel = carouselObjectPanel;
        }

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements() {
			return new ThemeCapabilities { SketchTile = true };
		}

		/// <inheritdoc/>
		public override IEnumerable<GameOption> GetOptions() {
			return new List<GameOption> { shuffleProperty };
		}
	}
}
