/*
 * Grid panel variant that fills the grid with sketch tiles instead of GridTileData. The base
 * constructor is called with single-sided tiles and with both the shuffle and columns-and-rows
 * options offered. GetOptions and Configure from GridObjectPanelBehaviour apply unchanged.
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
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class SketchGridObjectPanelBehaviour : GridObjectPanelBehaviour
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SketchGridObjectPanelBehaviour"/> class.
		/// </summary>
		public SketchGridObjectPanelBehaviour(BondingAllowedEnum isBondingAllowed, FaceEnum frontOrBack)
			: base(isBondingAllowed, SidedEnum.Single, frontOrBack, true, true)
		{
		}

		/// <inheritdoc/>
		public override void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			// Unlike the base Build, tiles come from Game.ContentData.Items and the shuffle seed
			// is 0 instead of the game's hash code. The grid size from the base Configure still
			// counts SingleItems, so the two counts decide together whether the tiles fit the
			// cells.
			var indexes = BuildHelper.CreateShuffleList(Game.ContentData.Items.Count, shuffleProperty.Value, 0);
			for (var index = 0; index < Game.ContentData.Items.Count; index++)
			{
				var item = Game.ContentData.Items[indexes[index]];
				var tileData = new GridSketchTileData(item, index, frontOrBack);
				Game.ViewModel.Tiles.Add(tileData);
			}
		}

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { SketchTile = true };
		}
	}
}
