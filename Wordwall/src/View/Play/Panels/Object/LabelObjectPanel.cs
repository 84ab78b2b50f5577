/*
 * Lays out a labelling panel: one main area, optionally covered by a single image, beside two
 * storage bands that hold the label tiles. InitializeLayout checks the places and images, measures
 * a label tile and picks the candidate layouts. Each candidate is a TryVerticalLayout or
 * TryHorizontalLayout call handed to the base TrySplitLayouts. Each of those sets mainAreaRect,
 * panelSize, isVertical and storageCount and builds the label containers. The TargetControl
 * overloads then read that shared state to size and place the places, pin tiles and image. Answer
 * and chip places are positioned from their fractional X and Y inside mainAreaRect.
 */
using System;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Place.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Panels.Containers;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
	public class LabelObjectPanel : ObjectPanel, MILATOR.Wordwall.Core.ObjectPanel.ILabelObjectPanel
	{
		private const double placeMargin = 16.0;

		/// <summary>
		/// Main area height used when the panel has no Width or Height set.
		/// </summary>
		private const double defaultMainAreaHeight = 900.0;

		/// <summary>
		/// Roughly 4:3, used as the main area aspect when there is no image.
		/// </summary>
		private const double defaultMainAreaAspect = 1.33333333;

		/// <summary>
		/// Main area size from CalculateWidthAndHeight; TryHorizontalLayout may widen it so the
		/// labels fit.
		/// </summary>
		private double mainAreaWidth;

		private double mainAreaHeight;

		private double mainAreaAspect;

		private bool hasMainImage;

		/// <summary>
		/// First set to the number of storage places found, which must be 2. The chosen layout then
		/// sets it to the number of storages in use (1 or 2), which decides whether the second
		/// storage is hidden.
		/// </summary>
		private int storageCount;

		private int labelCount;

		private int mainAreaCount;

		private PlaceControl storagePlace1;

		private PlaceControl storagePlace2;

		private PlaceControl mainPlace;

		private ImageControl mainImage;

		/// <summary>
		/// Main area in panel coordinates before chipPanelOffset. Its Left is the left band width
		/// in vertical layouts and its Top is the top band height in horizontal ones.
		/// </summary>
		private Rect mainAreaRect;

		/// <summary>
		/// Used as the top container in horizontal layouts.
		/// </summary>
		private LabelContainer leftContainer;

		/// <summary>
		/// Used as the bottom container in horizontal layouts.
		/// </summary>
		private LabelContainer rightContainer;

		private bool isVertical;

		/// <summary>
		/// When true, layouts with storage bands above and below the main area are added to the
		/// candidates.
		/// </summary>
		public bool AllowHorizontalLabels
		{
			get;
			set;
		}

		/// <summary>
		/// These helpers cast ObjectData to the label data types, so a control carrying other data
		/// throws InvalidCastException.
		/// </summary>
		private double GetX(PlaceControl obj)
		{
			return ((LabelPlaceData)obj.ObjectData).X;
		}

		private double GetY(PlaceControl obj)
		{
			return ((LabelPlaceData)obj.ObjectData).Y;
		}

		private LabelTileData GetData(TileControl obj)
		{
			return (LabelTileData)obj.ObjectData;
		}

		private double GetX(TileControl obj)
		{
			return ((LabelTileData)obj.ObjectData).X;
		}

		private double GetY(TileControl obj)
		{
			return ((LabelTileData)obj.ObjectData).Y;
		}

		private LabelPlaceData GetLocation(TileControl obj)
		{
			return ((LabelTileData)obj.ObjectData).Location;
		}

		private LabelTileEnum GetType(TileControl obj)
		{
			return ((LabelTileData)obj.ObjectData).Type;
		}

		private LabelPlaceEnum GetType(PlaceControl obj)
		{
			return ((LabelPlaceData)obj.ObjectData).Type;
		}

		private int GetIndex(PlaceControl obj)
		{
			return ((LabelPlaceData)obj.ObjectData).Index;
		}

		protected override void InitializeLayout()
		{
			if (base.images.Count > 1)
			{
				throw new InvalidOperationException("LabelObjectPanel supports 1 imagecontrol only");
			}
			// The tile size is taken from the first label tile's DesiredSize; with no label tile,
			// tileSize keeps its earlier value.
			TileControl tileControl = base.tiles.Find((TileControl p) => this.GetType(p) == LabelTileEnum.Label);
			if (tileControl != null)
			{
				this.tileSize = new Size(tileControl.DesiredSize.Width, tileControl.DesiredSize.Height);
			}
			this.hasMainImage = (base.images.Count != 0);
			this.mainImage = (this.hasMainImage ? base.images[0] : null);
			this.mainAreaCount = base.places.FindAll((PlaceControl p) => this.GetType(p) == LabelPlaceEnum.MainArea).Count<PlaceControl>();
			this.mainPlace = base.places.Find((PlaceControl p) => this.GetType(p) == LabelPlaceEnum.MainArea);
			this.storagePlace1 = base.places.Find((PlaceControl p) => this.GetType(p) == LabelPlaceEnum.Storage && this.GetIndex(p) == 0);
			this.storagePlace2 = base.places.Find((PlaceControl p) => this.GetType(p) == LabelPlaceEnum.Storage && this.GetIndex(p) == 1);
			this.storageCount = ((this.storagePlace1 != null) ? 1 : 0) + ((this.storagePlace2 != null) ? 1 : 0);
			// The checks run after the lookups, so two storages with the same index or a missing
			// index 0 or 1 also fail here.
			if (this.mainAreaCount != 1)
			{
				throw new InvalidOperationException("LabelObjectPanel supports 1 main area panels");
			}
			if (this.storageCount != 2)
			{
				throw new InvalidOperationException("LabelObjectPanel supports 2 storage panels");
			}
			this.labelCount = base.tiles.Count((TileControl p) => this.GetType(p) == LabelTileEnum.Label);
			if (this.hasMainImage)
			{
				// With an image, its aspect ratio gives the main area its proportions.
				this.mainAreaAspect = base.GetAspectRatio(this.mainImage);
			}
			else
			{
				this.mainAreaAspect = defaultMainAreaAspect;
			}
			// With ten or more labels, only layouts that use both storages are offered; with
			// fewer, the single-storage variants come first.
			if (this.labelCount >= 10)
			{
				if (this.AllowHorizontalLabels)
				{
					base.TrySplitLayouts(new Func<bool>[]
					{
						() => this.TryVerticalLayout(true),
						() => this.TryHorizontalLayout(true)
					});
					return;
				}
				// Without horizontal labels there is a single candidate, so it is applied directly
				// and its result ignored.
				this.TryVerticalLayout(true);
				return;
			}
			else
			{
				if (this.AllowHorizontalLabels)
				{
					base.TrySplitLayouts(new Func<bool>[]
					{
						() => this.TryVerticalLayout(false),
						() => this.TryVerticalLayout(true),
						() => this.TryHorizontalLayout(false),
						() => this.TryHorizontalLayout(true)
					});
					return;
				}
				base.TrySplitLayouts(new Func<bool>[]
				{
					() => this.TryVerticalLayout(false),
					() => this.TryVerticalLayout(true)
				});
				return;
			}
		}

		/// <summary>
		/// Fits the main area to the panel's shorter side. For example, Width 1200, Height 800 and
		/// aspect 1.5 give 1200 by 800. Width 600, Height 900 and aspect 4/3 give 600 by 450. The
		/// storage bands are added later, so panelSize can exceed Width or Height.
		/// </summary>
		private void CalculateWidthAndHeight()
		{
			if (double.IsNaN(base.Width) || double.IsNaN(base.Height))
			{
				this.mainAreaHeight = defaultMainAreaHeight;
				this.mainAreaWidth = this.mainAreaHeight * this.mainAreaAspect;
				return;
			}
			if (base.Width > base.Height)
			{
				this.mainAreaHeight = base.Height;
				this.mainAreaWidth = this.mainAreaHeight * this.mainAreaAspect;
				return;
			}
			this.mainAreaWidth = base.Width;
			this.mainAreaHeight = this.mainAreaWidth / this.mainAreaAspect;
		}

		private bool TryHorizontalLayout(bool useBothStorages)
		{
			this.CalculateWidthAndHeight();
			double topStorageHeight = 0.0;
			double bottomStorageHeight = 0.0;
			// One row of tiles plus 112 units of padding.
			double storageBandHeight = this.tileSize.Height + 80.0 + 32.0;
			// Width needed for one row of labels with 5% spacing, divided between the storages.
			// For example, tile width 100, 10 labels and both storages give 100 × 1.05 × 10 / 2 =
			// 525.
			double width = this.tileSize.Width * 1.05 * this.labelCount / (useBothStorages ? 2.0 : 1.0);
			// If the main area is narrower than the row, it is widened and its height recomputed
			// from the same aspect ratio to keep its proportions.
			if (this.mainAreaWidth < width)
			{
				this.mainAreaWidth = width;
				this.mainAreaHeight = width / (this.hasMainImage ? base.GetAspectRatio(this.mainImage) : defaultMainAreaAspect);
			}
			if (this.storagePlace1 != null)
			{
				topStorageHeight = storageBandHeight;
				// The top container runs along the main area width.
				this.leftContainer = new LabelContainer(this.storagePlace1, this.mainAreaWidth, LabelContainerSideEnum.Top);
				this.storagePlace1.LineStyle = LineStyleEnum.Discrete;
			}
			if (this.storagePlace2 != null && useBothStorages)
			{
				bottomStorageHeight = storageBandHeight;
				this.rightContainer = new LabelContainer(this.storagePlace2, this.mainAreaWidth, LabelContainerSideEnum.Bottom);
				this.storagePlace2.LineStyle = LineStyleEnum.Discrete;
			}
			LabelContainer.ShareLabels(base.tiles, this.leftContainer, this.rightContainer, useBothStorages ? 2 : 1);
			// The main area starts below the top band, and the bottom band follows it.
			this.mainAreaRect = new Rect(0.0, topStorageHeight, this.mainAreaWidth, this.mainAreaHeight);
			this.panelSize = new Size(this.mainAreaWidth, this.mainAreaHeight + topStorageHeight + bottomStorageHeight);
			this.isVertical = false;
			this.storageCount = (useBothStorages ? 2 : 1);
			return true;
		}

		private bool TryVerticalLayout(bool useBothStorages)
		{
			this.CalculateWidthAndHeight();
			double leftStorageWidth = 0.0;
			double rightStorageWidth = 0.0;
			// One column of tiles plus 112 units of padding.
			double storageBandWidth = this.tileSize.Width + 80.0 + 32.0;
			if (this.storagePlace1 != null)
			{
				leftStorageWidth = storageBandWidth;
				// The side containers run along the main area height.
				this.leftContainer = new LabelContainer(this.storagePlace1, this.mainAreaHeight, LabelContainerSideEnum.Left);
			}
			if (this.storagePlace2 != null && useBothStorages)
			{
				rightStorageWidth = storageBandWidth;
				this.rightContainer = new LabelContainer(this.storagePlace2, this.mainAreaHeight, LabelContainerSideEnum.Right);
			}
			LabelContainer.ShareLabels(base.tiles, this.leftContainer, this.rightContainer, useBothStorages ? 2 : 1);
			// The main area starts right of the left band, and the right band follows it.
			this.mainAreaRect = new Rect(leftStorageWidth, 0.0, this.mainAreaWidth, this.mainAreaHeight);
			this.panelSize = new Size(this.mainAreaWidth + leftStorageWidth + rightStorageWidth, this.mainAreaHeight);
			this.isVertical = true;
			this.storageCount = (useBothStorages ? 2 : 1);
			return true;
		}

		/// <summary>
		/// Labels are shared again with the storage count of the chosen layout before the base
		/// implementation runs. After that, each container positions its own contents.
		/// </summary>
		protected override void TargetControls()
		{
			LabelContainer.ShareLabels(base.tiles, this.leftContainer, this.rightContainer, this.storageCount);
			base.TargetControls();
			if (this.leftContainer != null)
			{
				this.leftContainer.TargetControls();
			}
			if (this.rightContainer != null)
			{
				this.rightContainer.TargetControls();
			}
		}

		protected override void TargetControl(PlaceControl place)
		{
			LabelPlaceEnum type = this.GetType(place);
			int index = this.GetIndex(place);
			if (type != LabelPlaceEnum.ChipArea)
			{
				switch (type)
				{
				case LabelPlaceEnum.MainArea:
					place.Width = this.mainAreaRect.Width;
					place.Height = this.mainAreaRect.Height;
					// chipPanelOffset shifts every place, the image and the storages horizontally.
					place.TargetPosition = new Point(this.chipPanelOffset + this.mainAreaRect.Left, this.mainAreaRect.Top);
					break;
				case LabelPlaceEnum.Storage:
					// In a single-storage layout, the second storage is hidden and collapsed to
					// zero size at the origin.
					if (index == 1 && this.storageCount == 1)
					{
						place.Visibility = Visibility.Hidden;
						place.Width = 0.0;
						place.Height = 0.0;
						place.TargetPosition = new Point(0.0, 0.0);
					}
					else if (this.isVertical)
					{
						// Both side bands take the left band width and the full main area height.
						place.Width = this.mainAreaRect.Left;
						place.Height = this.mainAreaRect.Height;
						if (index == 0)
						{
							place.TargetPosition = new Point(this.chipPanelOffset, 0.0);
						}
						else
						{
							place.TargetPosition = new Point(this.chipPanelOffset + this.mainAreaRect.Right, 0.0);
						}
					}
					else
					{
						// Both horizontal bands take the top band height and the full main area
						// width.
						place.Width = this.mainAreaRect.Width;
						place.Height = this.mainAreaRect.Top;
						if (index == 0)
						{
							place.TargetPosition = new Point(this.chipPanelOffset, 0.0);
						}
						else
						{
							place.TargetPosition = new Point(this.chipPanelOffset, this.mainAreaRect.Bottom);
						}
					}
					break;
				case LabelPlaceEnum.Answer:
					// A 36 by 36 marker centred on its fractional point. For example, Left 112,
					// Width 800 and X 0.25 give 112 + 200 − 18 = 294, plus chipPanelOffset.
					place.Width = 36.0;
					place.Height = 36.0;
					place.TargetPosition = new Point(this.chipPanelOffset + this.mainAreaRect.Left + this.mainAreaRect.Width * this.GetX(place) - 18.0, this.mainAreaRect.Top + this.mainAreaRect.Height * this.GetY(place) - 18.0);
					break;
				}
				return;
			}
			// A 160 by 120 area placed 4 units right of its fractional point and 30 above it.
			place.Width = 160.0;
			place.Height = 120.0;
			place.TargetPosition = new Point(this.chipPanelOffset + this.mainAreaRect.Left + this.mainAreaRect.Width * this.GetX(place) + 4.0, this.mainAreaRect.Top + this.mainAreaRect.Height * this.GetY(place) - 30.0);
		}

		/// <summary>
		/// Only pin tiles located in the main area are positioned here; other tiles are not moved
		/// by this method.
		/// </summary>
		protected override void TargetControl(TileControl tile)
		{
			LabelPlaceData labelPlaceData = this.GetLocation(tile);
			PlaceControl placeControl = (PlaceControl)labelPlaceData.Control;
			LabelTileEnum type = this.GetType(tile);
			if (type == LabelTileEnum.Pin && labelPlaceData.Type == LabelPlaceEnum.MainArea)
			{
				// The pin is centred on its fractional point, measured from the main place's
				// TargetPosition, which already includes chipPanelOffset.
				tile.TargetPosition = new Point(this.GetX(tile) * this.mainAreaRect.Width + placeControl.TargetPosition.X - tile.ActualWidth / 2.0, this.GetY(tile) * this.mainAreaRect.Height + placeControl.TargetPosition.Y - tile.ActualHeight / 2.0);
			}
		}

		protected override void TargetControl(ImageControl image)
		{
			// The image fills the main area exactly.
			image.Width = this.mainAreaRect.Width;
			image.Height = this.mainAreaRect.Height;
			image.TargetPosition = new Point(this.chipPanelOffset + this.mainAreaRect.Left, this.mainAreaRect.Top);
		}

		/// <summary>
		/// Spokes are not positioned in this panel.
		/// </summary>
		protected override void TargetControl(SpokeControl obj)
		{
		}

		public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
		{
			// animationMode is not used here; tiles flip in a horizontal sweep.
			base.SequenceTileAction(ObjectPanel.SequenceActionEnum.Flip, ObjectPanel.SequenceDirectionEnum.SweepHorizontal, soundMode, 0, null);
		}

		public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
		{
			// Objects appear in a vertical sweep.
			base.SequenceObjectsAppear(ObjectPanel.SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode, null);
		}
	}
}
