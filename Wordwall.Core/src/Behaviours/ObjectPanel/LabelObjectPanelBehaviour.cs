/*
 * Builds a labelling board around one image. Two containers split the items into halves, and a
 * transparent place holds pins. Each item whose parent is not empty gets a label tile, and,
 * depending on the constructor settings, an answer place, a chip area and a partnered pin tile.
 * The image is added when present. Configure only tells the panel whether horizontal labels are
 * allowed.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	class LabelObjectPanelBehaviour : SilentBehaviour, IObjectPanelBehaviour, IBuildBehaviour
	{
		private readonly AnswerDisplayEnum displayAnswers;
		private readonly PinDisplayEnum displayPins;
		private readonly LabelContainerOrientationEnum orientation;

		public LabelObjectPanelBehaviour(AnswerDisplayEnum displayAnswers, PinDisplayEnum displayPins, LabelContainerOrientationEnum orientation)
		{
			this.displayAnswers = displayAnswers;
			this.displayPins = displayPins;
			this.orientation = orientation;
		}

		public void Build(ThemeCapabilities themeCapabilities, int pageIndex)
		{
			var items = ((SingleWithImageData)Game.ContentData).SingleItems;
			var imageItem = ((SingleWithImageData)Game.ContentData).ImageItem;

			var containerCount = 2;
			// Ceiling division: 5 items give 3 per container, so positions 0–2 fall in container 0
			// and 3–4 in container 1.
			var itemsPerContainerCount = (items.Count + containerCount - 1) / containerCount;

			var containers = new[] { new LabelPlaceData(0, itemsPerContainerCount), new LabelPlaceData(1, itemsPerContainerCount) };

			foreach (var container in containers)
			{
				Game.ViewModel.Places.Add(container);
			}

			// The pin place uses the parameterless constructor and is marked transparent once it
			// is in the list.
			var pinContainer = new LabelPlaceData();
			Game.ViewModel.Places.Add(pinContainer);
			pinContainer.IsTransparent = true;

			int index = 0;
			foreach (var item in items)
			{
				// Skipped items do not advance index, so slots stay packed. With no items the
				// divisor is 0, but the loop body never runs.
				if (!item.IsParentEmpty)
				{
					var container = containers[index / itemsPerContainerCount];

					LabelPlaceData answerContainer = null;
					if (displayAnswers == AnswerDisplayEnum.DisplayAnswerPlaces || displayAnswers == AnswerDisplayEnum.DisplayAnswerPlacesAndChipAreas)
					{
						answerContainer = new LabelPlaceData(item);
						Game.ViewModel.Places.Add(answerContainer);
					}

					// This mode also passes the check above, so answerContainer is never null when
					// the chip area wraps it.
					if (displayAnswers == AnswerDisplayEnum.DisplayAnswerPlacesAndChipAreas)
					{
						var answerItem = new LabelPlaceData(answerContainer);
						Game.ViewModel.Places.Add(answerItem);
					}

					// Home and current container are the same. The slot is index mod per-container
					// count; for example, index 4 with 3 per container is slot 1 of container 1.
					var tile = new LabelTileData(item.Text, item.Index, container, container, index % itemsPerContainerCount, LabelTileEnum.Label, answerContainer);
					Game.ViewModel.Tiles.Add(tile);

					// Pin
					if (displayPins == PinDisplayEnum.DisplayPins)
					{
						// The pin starts in the pin place but keeps the label's home container and
						// slot, and the two tiles reference each other through Partner.
						var pin = new LabelTileData(item.Text, item.Index, container, pinContainer, index % itemsPerContainerCount, LabelTileEnum.Pin, answerContainer);
						Game.ViewModel.Tiles.Add(pin);
						tile.Partner = pin;
						pin.Partner = tile;
					}

					index++;
				}
			}

			// Image
			if (imageItem != null && imageItem.Image != null)
			{
				var image = new LabelImageData(imageItem.Image);
				Game.ViewModel.Images.Add(image);
			}
		}

		public override ThemeCapabilities GetThemeRequirements()
		{
			return new ThemeCapabilities { LetterboxTile = true, PlaceControl = true, PinTile = true };
		}

		public void Configure(IObjectPanel panel)
		{
			var labelPanel = (ILabelObjectPanel)panel;
			// Horizontal labels are allowed only for the HorizontalOrVertical orientation.
			labelPanel.AllowHorizontalLabels = orientation == LabelContainerOrientationEnum.HorizontalOrVertical;
		}

		public Type ObjectPanelType
		{
			get { return typeof(ILabelObjectPanel); }
		}

		public bool IsTilesVisibleAtStart
		{
			get { return false; }
		}
	}
}
