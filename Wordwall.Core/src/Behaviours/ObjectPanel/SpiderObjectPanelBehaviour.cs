/*
 * Turns tree-shaped content into a spider diagram. The first content item is the root, and its
 * nested Items become descendants, each a SpiderTileData linked to its parent. Build walks the
 * tree depth first, adding every node to the view model's tile list and to its parent's Children.
 * Tiles therefore appear in pre-order: each node comes before its subtree.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using System;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class SpiderObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SpiderObjectPanelBehaviour"/> class.
		/// </summary>
		public SpiderObjectPanelBehaviour()
		{
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel)
		{
			var x = (ISpiderObjectPanel)panel;
		}

		/// <inheritdoc/>
		public Type ObjectPanelType
		{
			get { return typeof(ISpiderObjectPanel); }
		}

		/// <inheritdoc/>
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			// Without content there is no root, so nothing is built and the single-tile step below
			// is skipped too.
			if (Game.ContentData.Items.Count == 0)
			{
				return;
			}

			// Only the first top-level item becomes the root; any further top-level items get no
			// tiles.
			var rootItem = Game.ContentData.Items[0];
			var rootTileData = new SpiderTileData(rootItem, null, 0, 0);
			Game.ViewModel.Tiles.Add(rootTileData);

			for (var index = 0; index < rootItem.Items.Count; index++)
			{
				var item = rootItem.Items[index];
				AddNode(item, rootTileData, 1, index);
			}

			// A count of exactly one means the root has no children. In that case, when PlayerMode
			// is None, SpiderHelper.AddAddTile is called with the root tile.
			if (Game.ViewModel.Tiles.Count == 1 && Game.PlayerMode == PlayerModeEnum.None)
			{
				SpiderHelper.AddAddTile(Game, (SpiderTileData)Game.ViewModel.Tiles[0]);
			}
		}

		/// <summary>
		/// Recurses once per tree level. Level counts depth with the root at 0, and position is the
		/// index among siblings. Example: the first child of the root's second child gets level 2
		/// and position 0.
		/// </summary>
		private void AddNode(Item item, SpiderTileData parent, int level, int position)
		{
			var child = new SpiderTileData(item, parent, level, position);
			parent.Children.Add(child);
			Game.ViewModel.Tiles.Add(child);
			for (var index = 0; index < item.Items.Count; index++)
			{
				var item2 = item.Items[index];
				AddNode(item2, child, level + 1, index);
			}
		}

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { CircularTile = true };
		}

		/// <inheritdoc/>
		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
