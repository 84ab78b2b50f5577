/*
 * Places single-item content as tiles on a grid and decides the grid's shape. The constructor
 * fixes the tile face, sidedness and bonding rule, and decides which of the shuffle and
 * columns-and-rows options are offered. GetOptions returns only the offered ones. Build adds one
 * GridTileData per item in the optionally shuffled order. Configure derives rows, columns and
 * bonding from the item count and the columns-and-rows option through
 * BuildHelper.CalculateGridLayout. Subclasses override Build and GetThemeRequirements to make
 * other tile kinds while reusing this layout and option handling.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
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

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class GridObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
	{
		protected readonly SidedEnum singleOrDouble;
		protected readonly FaceEnum frontOrBack;
		protected readonly BondingAllowedEnum isBondingAllowed;
		/// <summary>
		/// This only controls whether the option appears in GetOptions; Build reads
		/// shuffleProperty.Value either way.
		/// </summary>
		private readonly bool isShuffleOptionAvailable;
		private readonly bool isColumnsAndRowsOptionAvailable;

		/// <summary>
		/// Protected so subclasses share the same options. Configure reads the X component of the
		/// value as columns and the Y component as rows.
		/// </summary>
		protected readonly PairOfSpinsGameOption columnsAndRowsProperty = new PairOfSpinsGameOption(Properties.Xml.ColumnsAndRowsProperty, 0, 0, Resources.OptionColumns, Resources.OptionRows, 0, 25, 0, 25, Resources.OptionAuto, true);
		protected readonly CheckGameOption shuffleProperty = new CheckGameOption(Properties.Xml.ShuffleProperty, false, Resources.OptionShuffle, true);

		/// <summary>
		/// Initializes a new instance of the <see cref="GridObjectPanelBehaviour"/> class.
		/// </summary>
		public GridObjectPanelBehaviour(BondingAllowedEnum isBondingAllowed, SidedEnum singleOrDouble, FaceEnum frontOrBack, bool isShuffleOptionAvailable, bool isColumnsAndRowsOptionAvailable)
		{
			this.isBondingAllowed = isBondingAllowed;
			this.singleOrDouble = singleOrDouble;
			this.frontOrBack = frontOrBack;
			this.isShuffleOptionAvailable = isShuffleOptionAvailable;
			this.isColumnsAndRowsOptionAvailable = isColumnsAndRowsOptionAvailable;
		}

		/// <inheritdoc/>
		public override IEnumerable<GameOption> GetOptions()
		{
			var options = new List<GameOption>();
			if (isShuffleOptionAvailable)
			{
				options.Add(shuffleProperty);
			}

			if (isColumnsAndRowsOptionAvailable)
			{
				options.Add(columnsAndRowsProperty);
			}

			return options;
		}

		/// <inheritdoc/>
		public virtual void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			var list = ((ISingleData)Game.ContentData).SingleItems;
			// The seed is the game's hash code. Each position index receives item indexes[index],
			// so a tile's index is its grid position rather than its place in the content list.
			var indexes = BuildHelper.CreateShuffleList(list.Count, shuffleProperty.Value, Game.GetHashCode());
			for (var index = 0; index < list.Count; index++)
			{
				var item = list[indexes[index]];
				var tileData = new GridTileData(item, index, frontOrBack, singleOrDouble);
				Game.ViewModel.Tiles.Add(tileData);
			}
		}

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { SquareTile = true };
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel)
		{
			var rows = columnsAndRowsProperty.Value.Y;
			var columns = columnsAndRowsProperty.Value.X;
            var list = ((ISingleData)Game.ContentData).SingleItems;
			// The layout depends on the item count at the time Configure runs, so it fits the
			// tiles from Build only if SingleItems holds the same number of items then.
			var layout = BuildHelper.CalculateGridLayout(list.Count, columns, rows, isBondingAllowed);

            var gridObjectPanel = (IGridObjectPanel)panel;
			gridObjectPanel.Rows = layout.Rows;
			gridObjectPanel.Columns = layout.Columns;
			gridObjectPanel.Bonding = layout.Bonding;
		}

		/// <inheritdoc/>
		public Type ObjectPanelType
		{
			get { return typeof(IGridObjectPanel); }
		}

		/// <inheritdoc/>
		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
