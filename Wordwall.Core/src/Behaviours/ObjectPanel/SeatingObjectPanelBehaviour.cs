/*
 * Builds a seating grid: each place item in the content becomes a grid place at its X and Y, and
 * each name item that has a parent becomes a tile. Names whose coordinates match a place take that
 * place; the remaining names then take the still-free places in order until none are left. Each
 * tile is paired with a score item depending on the game type: none for the position game, lives
 * for the lives game, points otherwise. Configure gives the panel the content's column and row
 * counts.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal class SeatingObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour
	{
		private readonly SeatingGameTypeEnum gameType;
		/// <summary>
		/// Its Value is the starting score of lives-game tiles that have no matching points item.
		/// </summary>
		private readonly SpinGameOption numberOfLivesProperty = new SpinGameOption(
																Xml.NumberOfLinesProperty, 3, Wordwall.Localization.Resources.OptionLives, 1, 10);

		public SeatingObjectPanelBehaviour(SeatingGameTypeEnum gameType)
		{
			this.gameType = gameType;
		}

		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			var contentData = (SeatingData)(Game.ContentData);
			var placeItems = contentData.PlaceItems;
			var pointsItems = ((SeatingData)Game.ContentData).PointsItems;
			List<GridPlaceData> gridPlaces = new List<GridPlaceData>();

			//Create all the places that are defined in the content
			foreach (var placeItem in placeItems)
			{
				var place = new GridPlaceData
					{
						X = placeItem.Integer1,
						Y = placeItem.Integer2,
                        Shape = MILATOR.Wordwall.Core.ObjectDatas.TileShapeEnum.ContentDefined
					};
				gridPlaces.Add(place);
				Game.ViewModel.Places.Add(place);
			}

			//Create all the tiles for items that have a parent defined
			var nameItems = contentData.NameItems;
			List<ContentDatas.Item> notPlacedItems = new List<ContentDatas.Item>();
			foreach (var nameItem in nameItems)
			{
				// Name items whose parent is empty are skipped and get no tile.
				if (!nameItem.IsParentEmpty)
				{
					bool hasAssignedPlace = false;
					for (int i = 0; i < gridPlaces.Count; i++)
					{
						GridPlaceData place = gridPlaces[i];
						if (nameItem.Integer1 == place.X && nameItem.Integer2 == place.Y)
						{//Found an item with a place assigned to it, register the data
							// The matched place is removed so it cannot be handed to an unplaced
							// name below.
							gridPlaces.RemoveAt(i);
							hasAssignedPlace = true;

							var scoreItem = GetScoreItem(pointsItems, nameItem.Index);
							SeatingGridTileData tile = CreateTile(nameItem, scoreItem);
							Game.ViewModel.Tiles.Add(tile);
						}
					}
					if (!hasAssignedPlace)
					{
						notPlacedItems.Add(nameItem);
					}
				}
			}

			//Assign a place to all the items that don't have a specific place
			int placeIndex = 0;
			foreach (var nameItem in notPlacedItems)
			{
				// Once the free places run out, the remaining names get no tile.
				if (placeIndex == gridPlaces.Count)
					break;

				var place = gridPlaces[placeIndex++];
				// The name item is updated with its assigned coordinates, so the content now
				// records the position.
				nameItem.Integer1 = place.X;
				nameItem.Integer2 = place.Y;

				var scoreItem = GetScoreItem(pointsItems, nameItem.Index);
				SeatingGridTileData tile = CreateTile(nameItem, scoreItem);
				Game.ViewModel.Tiles.Add(tile);
			}
		}

		private SeatingGridTileData CreateTile(ContentDatas.Item nameItem, ContentDatas.Item scoreItem)
		{
			ZeroReachedBehaviour zeroReachedBehav = ZeroReachedBehaviour.None;
			// Only the lives game uses ZeroReachedBehaviour.Obscure; every other type uses None.
			if (gameType == SeatingGameTypeEnum.LivesGame)
				zeroReachedBehav = ZeroReachedBehaviour.Obscure;

			return new SeatingGridTileData(nameItem, scoreItem, zeroReachedBehav);
		}

		private ContentDatas.Item GetScoreItem(List<ContentDatas.Item> pointsItems, int index)
		{
			ContentDatas.Item scoreItem = null;
			// Position games get a null score item. Otherwise the points item at the name's index
			// is used if it exists; with 3 points items, name index 5 gets a new item holding the
			// lives option value in the lives game, or 0 otherwise.
			if (gameType != SeatingGameTypeEnum.PositionGame)
			{
				if (pointsItems.Count > index)
					return pointsItems[index];
				else
				{
					scoreItem = new ContentDatas.Item();
					if (gameType == SeatingGameTypeEnum.LivesGame)
						scoreItem.Integer = numberOfLivesProperty.Value;
					else
						scoreItem.Integer = 0;
				}
			}
			return scoreItem;
		}

		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { SquareTile = true, PlaceControl = true, TileBigBottom = true, TileBottomText = true, TileTopText = true };
		}

		public void Configure(IObjectPanel panel)
		{
			ISeatingObjectPanel seatingObjectPanel = (ISeatingObjectPanel)panel;
			SeatingData contentData = (SeatingData)Game.ContentData;
			// The grid size comes from the content, not from the number of place items.
			seatingObjectPanel.Columns = contentData.Columns;
			seatingObjectPanel.Rows = contentData.Rows;
		}

		public System.Type ObjectPanelType
		{
			get { return typeof(ISeatingObjectPanel); }
		}

		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}

		public override IEnumerable<GameOption> GetOptions()
		{
			// Other game types get an empty array rather than null.
			if (gameType == SeatingGameTypeEnum.LivesGame)
			{
				return new GameOption[]
						   {
							   numberOfLivesProperty
						   };
			}
			else
				return new GameOption[] { };
		}
	}
}
