/*
 * Lays out a grid of feed places and fills it with tiles drawn from a FeedItemCollection passed in
 * by the caller. The collection is initialized only on the first Build, so later page builds reuse
 * its paging. Grid size comes from a columns-and-rows option, read on every Build and copied to
 * the panel in Configure. The build mode decides the paging: one separate page per content item
 * with that item's text as its label, or a continuous feed that adds pages when full, with a title
 * label taken from a solo item in ContinuousWithTitle mode.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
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
	class FeedObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
	{
		private FeedItemCollection feedItems;
		private FeedBuildEnum buildMode;
		/// <summary>
		/// X holds the column count (default 4) and Y the row count (default 8), as the accessors
		/// below read them.
		/// </summary>
		readonly PairOfSpinsGameOption columnsAndRowsGameOption = new PairOfSpinsGameOption(
			Properties.Xml.ColumnsAndRowsProperty, 4, 8, Resources.OptionColumns, Resources.OptionRows, 3, 5, 1, 10);

		public FeedObjectPanelBehaviour(FeedItemCollection feedItems, FeedBuildEnum buildMode)
		{
			this.feedItems = feedItems;
			this.buildMode = buildMode;
		}

		/// <summary>
		/// The setter reads the whole pair, changes one part, and assigns the pair back to the
		/// option.
		/// </summary>
		private int rows
		{
			get { return columnsAndRowsGameOption.Value.Y; }
			set
			{
				var p = columnsAndRowsGameOption.Value;
				p.Y = value;
				columnsAndRowsGameOption.Value = p;
			}
		}

		private int columns
		{
			get { return columnsAndRowsGameOption.Value.X; }
			set
			{
				var p = columnsAndRowsGameOption.Value;
				p.X = value;
				columnsAndRowsGameOption.Value = p;
			}
		}

		public override IEnumerable<GameOption> GetOptions()
		{
			return new GameOption[] { columnsAndRowsGameOption };
		}

		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			// Later Build calls skip this, so the page layout is fixed from the grid size in
			// effect at the first build.
			if (!feedItems.IsInitialized)
			{
				if (buildMode == FeedBuildEnum.PagePerCategory)
				{
					// Per-category mode makes one separate page for each content item and adds
					// pages only explicitly. The other modes start with one continuous page that
					// grows automatically when full.
					feedItems.Initialize(rows, columns, Game.ContentData.Items.Count, FeedPageConnectionEnum.Separate, FeedNewPageEnum.AddExplicitly);
				}
				else
				{
					feedItems.Initialize(rows, columns, 1, FeedPageConnectionEnum.Continous, FeedNewPageEnum.AddAutomaticallyWhenFull);
				}
			}

			if (buildMode == FeedBuildEnum.ContinuousWithTitle)
			{
				// Title mode accepts only SoloData; any other content throws
				// NotSupportedException.
				if (Game.ContentData is SoloData)
				{
					var soloItem = ((SoloData)Game.ContentData).SoloItem;
					string url;
					string text;
					// Only the text part is used as the title; the url output is discarded.
					WebfeedHelper.ProcessUrl(soloItem.Text, out url, out text);
					var label = new FeedLabelData(text);
					Game.ViewModel.Labels.Add(label);
				}
				else
				{
					throw new NotSupportedException();
				}
			}

			if (buildMode == FeedBuildEnum.PagePerCategory)
			{
				// pageIndex must be a valid index into Items.
				var label = new FeedLabelData(Game.ContentData.Items[pageIndex].Text);
				Game.ViewModel.Labels.Add(label);
			}

			// Places are numbered row by row; with 4 columns, row 1 column 2 gets index 6.
			int index = 0;
			for (int row = 0; row < rows; row++)
			{
				for (int column = 0; column < columns; column++)
				{
					var place = new FeedPlaceData(index++);
					Game.ViewModel.Places.Add(place);
				}
			}

			// Tiles come from the collection's page, not from the grid, so their count can differ
			// from rows × columns.
			int itemCount = feedItems.GetCount(pageIndex);
			for (int index2 = 0; index2 < itemCount; index2++)
			{
				var item = feedItems.GetItem(index2, pageIndex);
				TileData tile;
				if (buildMode == FeedBuildEnum.PagePerCategory)
				{
					// Items with image data become sketch tiles; the page index is passed only in
					// per-category mode and is null otherwise.
					tile = item.ImageData != null ? (TileData)new SketchFeedTileData(item, index2, pageIndex) : new FeedTileData(item, index2, pageIndex);
				}
				else
				{
					tile = item.ImageData != null ? (TileData)new SketchFeedTileData(item, index2, null) : new FeedTileData(item, index2, null);
				}
				Game.ViewModel.Tiles.Add(tile);
			}
		}

		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { SquareTile = true, PlaceControl = true, LabelControl = true };
		}

		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}

		public void Configure(IObjectPanel panel)
		{
			var feedPanel = (IFeedObjectPanel)panel;
			feedPanel.Rows = rows;
			feedPanel.Columns = columns;
		}

		public Type ObjectPanelType
		{
			get { return typeof(IFeedObjectPanel); }
		}
	}
}
