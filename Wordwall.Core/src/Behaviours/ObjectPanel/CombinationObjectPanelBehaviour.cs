/*
 * Lays out a combination game from grouped content, where each group becomes one deck. Configure
 * tells the panel how many decks there are. Build fills the shared view model with one tile per
 * group item, a deal place, an in-the-deck place and one label holding the group text. All of
 * these are tagged with the deck index so they can be matched up. Both methods cast
 * Game.ContentData to GroupData, so any other content type makes them throw an
 * InvalidCastException.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using System;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class CombinationObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CombinationObjectPanelBehaviour"/> class.
		/// </summary>
		public CombinationObjectPanelBehaviour()
		{
		}

		/// <inheritdoc/>
		public void Configure(IObjectPanel panel)
		{
            var combinationObjectPanel = (ICombinationObjectPanel)panel;
            // Deck count is read from the same GroupItems list that Build walks, so the panel's
            // deck count matches the decks Build creates as long as the content is unchanged
            // between the two calls.
            combinationObjectPanel.Decks = ((GroupData)Game.ContentData).GroupItems.Count;
        }

		/// <inheritdoc/>
		public Type ObjectPanelType
		{
			get { return typeof(ICombinationObjectPanel); }
		}

		/// <inheritdoc/>
		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			var decks = ((GroupData)Game.ContentData).GroupItems.Count;
			for (var deckIndex = 0; deckIndex < decks; deckIndex++)
			{
				var group = ((GroupData)Game.ContentData).GroupItems[deckIndex];
				// Shuffle is forced on here with seed 0 rather than read from an option. The tile
				// at position index holds item tileIndexes[index], so the position passed to the
				// tile is its place in the shuffled order, not in the group.
				var tileIndexes = BuildHelper.CreateShuffleList(group.Items.Count, true, 0);
				for (var index = 0; index < group.Items.Count; index++)
				{
					var item = group.Items[tileIndexes[index]];
					var tileData = new CombinationTileData(item, deckIndex, index);
					Game.ViewModel.Tiles.Add(tileData);
				}

				var placeData = new CombinationPlaceData(CombinationLocationEnum.DealPlace, deckIndex);
				Game.ViewModel.Places.Add(placeData);
				var placeData2 = new CombinationPlaceData(CombinationLocationEnum.InTheDeck, deckIndex);
				Game.ViewModel.Places.Add(placeData2);
				var labelData = new CombinationLabelData(group.Text, deckIndex);
				Game.ViewModel.Labels.Add(labelData);
			}
		}

		/// <inheritdoc/>
		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities
			{
				SquareTile = true,
				PlaceControl = true,
				LabelControl = true,
				TileStackable = true,
			};
		}

		/// <inheritdoc/>
		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
