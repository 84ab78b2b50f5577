/*
 * Sets up a vertical conveyor game. Build puts a shuffled, capped selection of content items on
 * the conveyor as tiles. It also adds places in left and right pairs, top and bottom exit statics
 * and one up-down conveyor. Configure sets the panel's direction, tile spacing and wrapping from
 * constructor values. The cap comes from the max-items option, the only option GetOptions returns.
 */
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Static;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class UpDownConveyorObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
	{
		/// <summary>
		/// Number of place pairs, so 3 gives 6 places. Zero or a negative value adds none.
		/// </summary>
		private readonly int placesOnEachSide;
		private readonly WrappedEnum wrapped;
		private readonly double tileSpacingRatio;
		/// <summary>
		/// Its value caps how many tiles Build puts on the conveyor.
		/// </summary>
		private readonly SpinGameOption maxItemsGameOption = new SpinGameOption(Properties.Xml.MaxItemsProperty, 20, Resources.OptionMaxItems, 8, 100, null, false);

		/// <summary>
		/// Initializes a new instance of the <see cref="UpDownConveyorObjectPanelBehaviour"/> class.
		/// </summary>
		public UpDownConveyorObjectPanelBehaviour(int placesOnEachSide, WrappedEnum wrapped, double tileSpacingRatio)
		{
			this.placesOnEachSide = placesOnEachSide;
			this.wrapped = wrapped;
			this.tileSpacingRatio = tileSpacingRatio;
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel)
		{
            var conveyorObjectPanel = (IConveyorObjectPanel)panel;
            conveyorObjectPanel.Direction = AxisEnum.UpDown;
            conveyorObjectPanel.TileSpacingRatio = tileSpacingRatio;
            // Only WrappedEnum.Wrapped turns wrapping on; every other value leaves it off.
            conveyorObjectPanel.IsWrapped = wrapped == WrappedEnum.Wrapped;
        }

		/// <inheritdoc/>
		public Type ObjectPanelType
		{
			get { return typeof(IConveyorObjectPanel); }
		}

		/// <inheritdoc/>
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			// Shuffle is always on with seed 0, and the player has no shuffle option. Indexes are
			// made for every item, though only the first tilesOnConveyor are used.
			var indexes = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, ShuffleEnum.Shuffle, 0);
			// Example: 30 items with the option at 20 give 20 tiles, while 5 items give 5 tiles
			// whatever the option is.
			var tilesOnConveyor = Math.Min(Game.ContentData.Items.Count, maxItemsGameOption.Value);
			for (var index = 0; index < tilesOnConveyor; index++)
			{
				var item = Game.ContentData.Items[indexes[index]];
				var tileData = new ConveyorTileData(item, index);
				Game.ViewModel.Tiles.Add(tileData);
			}

			for (var index = 0; index < placesOnEachSide; index++)
			{
				var placeData = new ConveyorPlaceData(index, ConveyorSideEnum.Left);
				Game.ViewModel.Places.Add(placeData);
				var placeData2 = new ConveyorPlaceData(index, ConveyorSideEnum.Right);
				Game.ViewModel.Places.Add(placeData2);
			}

			Game.ViewModel.Statics.Add(new StaticData(StaticEnum.ConveyorExitTop));
			Game.ViewModel.Statics.Add(new StaticData(StaticEnum.ConveyorExitBottom));
			// One conveyor is added per build whatever the number of tiles or places. Its axis
			// matches the Direction that Configure sets on the panel.
			Game.ViewModel.Conveyors.Add(new ConveyorData(AxisEnum.UpDown));
		}

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities
			{
				SquareTile = true,
				UpDownConveyorControl = true,
			};
		}

		/// <inheritdoc/>
		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}

		/// <inheritdoc/>
		public override IEnumerable<GameOption> GetOptions()
		{
			return new GameOption[] { maxItemsGameOption };
		}
	}
}
