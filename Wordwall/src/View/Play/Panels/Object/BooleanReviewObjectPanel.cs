/*
 * Lays out a review panel with two columns of tiles under a 90-unit header: tiles whose
 * CorrectAnswer is true go left and false go right. The larger group sets the row count, and each
 * column can be split into sub-columns through the base split layout, with a tile's RowIndex
 * mapped to sub-column and row by GetSplitX and GetSplitY.
 */
using System.Linq;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
	public class BooleanReviewObjectPanel : ObjectPanel, IBooleanReviewObjectPanel
	{
		private const int PlaceMargin = 10;

		private const int ColumnMargin = 50;

		private const int HorizontalMargin = 10;

		private const int VerticalMargin = 10;

		private const double HeaderHeight = 90.0;

		private int maxNumberOfTiles;

		private double columnWidth;

		private BooleanTileData GetData(TileControl obj)
		{
			return GetData<BooleanTileData>(obj);
		}

		protected override void CalculateSplitTilesPerColumn(int split)
		{
			int tileCount = maxNumberOfTiles;
			// Ceiling division with a floor of one: 7 tiles in 2 splits gives (7+1)/2 = 4 rows,
			// and zero tiles still gives 1 row.
			splitTilesPerColumn = System.Math.Max((tileCount + split - 1) / split, 1);
		}

		protected override void InitializeLayout()
		{
			var booleanTileDatas = tiles.Select((t) => t.ObjectData).Cast<BooleanTileData>();
			int numTrue = 0;
			int numFalse = 0;
			foreach (var booleanTileData in booleanTileDatas)
			{
				if (booleanTileData.CorrectAnswer)
				{
					numTrue++;
				}
				else
				{
					numFalse++;
				}
			}
			// The larger group sizes both columns, since they share the panel height; it is set
			// before TrySplitLayouts because CalculateSplitTilesPerColumn reads it.
			maxNumberOfTiles = System.Math.Max(numTrue, numFalse);
			TrySplitLayouts();
		}

		protected override bool TrySplitLayout(int split)
		{
			// A column holds split tiles with 10 spacing each plus 20 margin; the panel is two
			// columns with a 50 gap, and its height is the rows plus the header. Every split is
			// accepted.
			columnWidth = split * (tileSize.Width + 10.0) + 20.0;
			panelSize.Width = columnWidth * 2.0 + 50.0;
			panelSize.Height = (tileSize.Height + 10.0) * splitTilesPerColumn + 90.0;
			return true;
		}

		protected override void TargetControl(TileControl tile)
		{
			BooleanTileData data = GetData(tile);
			int index = 0;
			// Column 0 holds true answers, column 1 false ones.
			if (data.CorrectAnswer)
			{
				index = 0;
			}
			if (!data.CorrectAnswer)
			{
				index = 1;
			}
			tile.TargetPosition = default(System.Windows.Point);
			int position = data.RowIndex;
			int splitX = GetSplitX(position);
			int splitY = GetSplitY(position);
			// x steps by one tile width per sub-column and by a whole column for false answers; y
			// skips the header.
			tile.TargetPosition = new System.Windows.Point(chipPanelOffset + tileSize.Width * splitX + index * columnWidth, splitY * (tileSize.Height + 10.0) + 90.0);
		}

		public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
		{
			SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
		}

		public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
		{
			SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontalOrSweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
		}
	}
}
