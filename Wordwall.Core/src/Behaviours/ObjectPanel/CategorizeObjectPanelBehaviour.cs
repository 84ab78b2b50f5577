/*
 * Builds a categorize board from twin content. Place and label 0 stand for unsorted tiles, and
 * each secondary item adds a numbered place and label from 1 upward. Every primary item becomes a
 * tile whose shape is chosen from the content and the theme. No category is assigned to a tile
 * here, and Configure sets nothing on the panel.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class CategorizeObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
	{
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			var shape = BuildHelper.DetermineTileShape(Game.ContentData, themeCapabilities);

			var primaries = ((TwinData)Game.ContentData).PrimaryItems;
			var secondaries = ((TwinData)Game.ContentData).SecondaryItems;

			// Index 0 is reserved for unsorted, and its label is built without an index.
			Game.ViewModel.Places.Add(new CategorizePlaceData(0));// unsorted
			Game.ViewModel.Labels.Add(new CategorizeLabelData(Resources.GameLabelUnsorted));
			// Numbering starts at 1 to follow unsorted; for example, three secondaries give places
			// 1, 2 and 3, so four places in all.
			var categoryCount = 1;
			foreach (var secondary in secondaries)
			{
				Game.ViewModel.Places.Add(new CategorizePlaceData(categoryCount));
				Game.ViewModel.Labels.Add(new CategorizeLabelData(secondary.Text, categoryCount));
				categoryCount++;
			}
			foreach (var primary in primaries)
			{
				Game.ViewModel.Tiles.Add(new CategorizeTileData(primary, shape));
			}
		}

		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { SquareTile = true, PlaceControl = true, TileDraggable = true };
		}

		public void Configure(IObjectPanel panel)
		{
		}

		public Type ObjectPanelType
		{
			get { return typeof(ICategorizeObjectPanel); }
		}

		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
