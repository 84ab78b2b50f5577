/*
 * Sets up a horizontal conveyor: content items, taken through a shuffle list, become conveyor
 * tiles, a fixed number of conveyor places are added, and two statics mark the left and right
 * exits. The constructor fixes the place count, the wrap mode, the tile spacing and whether the
 * tile count is capped by an option. Configure passes the direction, spacing and wrap flag to the
 * IConveyorObjectPanel, Build creates the objects, and GetOptions exposes the max-items option
 * only when the cap is enabled.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Static;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
    internal class LeftRightConveyorObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
    {
        private readonly int places;
        private readonly WrappedEnum wrapped;
        private readonly ItemLimitEnum itemLimitMode;
        private readonly double tileSpacingRatio;
        /// <summary>
        /// Its Value is read in Build only when itemLimitMode is ItemsLimitedByOption, the same
        /// mode in which GetOptions returns it.
        /// </summary>
        private readonly SpinGameOption maxItemsGameOption = new SpinGameOption(Xml.MaxItemsProperty, 20, Wordwall.Localization.Resources.OptionMaxItems, 8, 100);

		public LeftRightConveyorObjectPanelBehaviour(int places, WrappedEnum wrapped, ItemLimitEnum itemLimitMode, double tileSpacingRatio)
		{
			this.places = places;
            this.wrapped = wrapped;
            this.itemLimitMode = itemLimitMode;
            this.tileSpacingRatio = tileSpacingRatio;
        }

        public void Configure(IObjectPanel panel)
        {
            IConveyorObjectPanel conveyorPanel = (IConveyorObjectPanel)panel;
            conveyorPanel.Direction = AxisEnum.LeftRight;
            conveyorPanel.TileSpacingRatio = tileSpacingRatio;
            // Only WrappedEnum.Wrapped turns wrapping on; every other value leaves it off.
            conveyorPanel.IsWrapped = wrapped == WrappedEnum.Wrapped;
        }

        public Type ObjectPanelType
        {
            get { return typeof (IConveyorObjectPanel); }
        }

        public void Build(View.ThemeCapabilities themeCapabilities, int pageIndex)
        {
            // The list is indexed by tile position and gives the content item index for that tile,
            // built with ShuffleEnum.Shuffle over all items.
            var shuffleList = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations.ShuffleEnum.Shuffle, 0);
            int iterations;
            // Math.Min keeps the count within the content: 30 items with the option at 20 give 20
            // tiles, while 12 items give 12.
            if (itemLimitMode == ItemLimitEnum.ItemsLimitedByOption)
                iterations = Math.Min(Game.ContentData.Items.Count, maxItemsGameOption.Value);
            else
                iterations = Game.ContentData.Items.Count;
            for (int index = 0; index < iterations; index++)
            {
                // The tile index follows loop order, so tile 0 is whichever item the shuffle list
                // puts first.
                var item = Game.ContentData.Items[shuffleList[index]];
                var tile = new ConveyorTileData(item, index);
                Game.ViewModel.Tiles.Add(tile);
            }

            //conveyor
            for (int index = 0; index < places; index++)
            {
                // Places start with side Undefined, and their count comes from the constructor,
                // independent of the number of tiles.
                var placeData = new ConveyorPlaceData(index, ConveyorSideEnum.Undefined);
                Game.ViewModel.Places.Add(placeData);
            }
            var staticConveyorExitLeft = new StaticData(StaticEnum.ConveyorExitLeft);
            Game.ViewModel.Statics.Add(staticConveyorExitLeft);
            var staticConveyorExitRight = new StaticData(StaticEnum.ConveyorExitRight);
            Game.ViewModel.Statics.Add(staticConveyorExitRight);
            ConveyorData conveyorModel = new ConveyorData(AxisEnum.LeftRight);
            Game.ViewModel.Conveyors.Add(conveyorModel);
        }

        public override Wordwall.Core.View.ThemeCapabilities GetThemeRequirements()
        {
            return new Wordwall.Core.View.ThemeCapabilities() { SquareTile = true, LeftRightConveyorControl = true, PlaceControl = true };
        }

        public bool IsTilesVisibleAtStart { get { return false; } }

        public override IEnumerable<GameOption> GetOptions()
        {
            // Returns null rather than an empty sequence when the tile count is not capped.
            return itemLimitMode == ItemLimitEnum.ItemsLimitedByOption
                       ? new GameOption[]
                             {
                                 maxItemsGameOption
                             }
                       : null;
        }
    }
}
