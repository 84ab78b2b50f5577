/*
 * Builds a tally board from labelled paired content. Each DoubleItems entry becomes a row holding
 * a text tile and a tile bound to the shared GraphData, both carrying the row number. An optional
 * heading label comes from the first label item when its text is not blank. Configure sizes the
 * panel to one row per entry and two columns, matching the two tiles Build adds per row.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Graph;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using System;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	/// <summary>
	/// Behaviour for the tally object panel
	/// </summary>
	internal class TallyObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
	{
		/// <summary>
		/// The same GraphData instance is given to every graph tile, so all rows are bound to one
		/// graph.
		/// </summary>
		private readonly GraphData graphData;

		/// <summary>
		/// Initializes a new instance of the <see cref="TallyObjectPanelBehaviour"/> class.
		/// </summary>
		/// <param name="graphData">The graph data.</param>
		public TallyObjectPanelBehaviour(GraphData graphData)
		{
			this.graphData = graphData;
		}

		/// <inheritdoc/>
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			var count = 0;
			var items = ((DoubleWithLabelsData)Game.ContentData).LabelItems;
			// Only the first label item is used. Null, empty or whitespace text adds no label, and
			// an empty list adds none.
			if (items.Count > 0)
			{
				var text = items[0].Text;

				if (!string.IsNullOrWhiteSpace(text))
				{
					var labelData = new TallyLabelData(text);
					Game.ViewModel.Labels.Add(labelData);
				}
			}

			foreach (var item in ((DoubleWithLabelsData)Game.ContentData).DoubleItems)
			{
				// count is the row number shared by both tiles of an entry. Example: the third
				// entry gives a text tile and a graph tile with row 2.
				var tileTallyData = new TallyTileData(item.Text, count);
				Game.ViewModel.Tiles.Add(tileTallyData);

				var tileTallyData2 = new TallyTileData(graphData, count);
				Game.ViewModel.Tiles.Add(tileTallyData2);

				count++;
			}
		}

		/// <inheritdoc/>
		public void BuildForWebgame(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			// The webgame build adds the same objects as the normal Build.
			Build(themeCapabilities, pageIndex);
		}

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities
			{
				ProportionalTile = true,
				LabelControl = true,
			};
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel)
		{
            var tallyPanel = (ITallyObjectPanel)panel;
            tallyPanel.Rows = ((DoubleWithLabelsData)Game.ContentData).DoubleItems.Count;
            tallyPanel.Columns = 2;
        }

		/// <inheritdoc/>
		public Type ObjectPanelType
		{
			get { return typeof(ITallyObjectPanel); }
		}

		/// <inheritdoc/>
		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
