using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    /// <summary>
    /// One row per statement: the true place, the statement's box and the false place, under a
    /// header naming the two answers. The tile sits in its box until answered, then moves to the
    /// side of its answer (left is true, as a left swipe answers true). Long lists are split into
    /// side-by-side blocks, each with its own header.
    /// </summary>
    public class BooleanObjectPanel : ObjectPanel, IBooleanObjectPanel
    {
        private const double HeaderHeight = 90.0;
        private const double PlaceGap = 10.0;
        private const double BlockGap = 50.0;

        private double blockWidth;

        protected override void InitializeLayout()
        {
            TrySplitLayouts();

            foreach (LabelControl label in labels)
            {
                label.Width = tileSize.Width;
                label.Height = HeaderHeight;
                label.Alignment = TextAlignment.Center;
            }
        }

        protected override bool TrySplitLayout(int split)
        {
            blockWidth = 3 * tileSize.Width + 2 * PlaceGap;
            panelSize.Width = split * blockWidth + (split - 1) * BlockGap;
            panelSize.Height = HeaderHeight + splitTilesPerColumn * (tileSize.Height + PlaceGap);
            return true;
        }

        /// <summary>
        /// The cell of a row: column 0 is the true place, 1 the statement's box, 2 the false place.
        /// </summary>
        private Point GetCellPosition(int row, int column)
        {
            return new Point(
                chipPanelOffset + GetSplitX(row) * (blockWidth + BlockGap) + column * (tileSize.Width + PlaceGap),
                HeaderHeight + GetSplitY(row) * (tileSize.Height + PlaceGap));
        }

        private static int GetColumn(bool? position)
        {
            return position == null ? 1 : (position.Value ? 0 : 2);
        }

        protected override void TargetControl(LabelControl label)
        {
            var data = GetData<BooleanLabelData>(label);
            label.TargetPosition = new Point(
                chipPanelOffset + data.Split * (blockWidth + BlockGap) + GetColumn(data.Position) * (tileSize.Width + PlaceGap), 0);
        }

        protected override void TargetControl(PlaceControl place)
        {
            var data = GetData<BooleanPlaceData>(place);
            place.TargetPosition = GetCellPosition(data.RowIndex, GetColumn(data.Position));
        }

        protected override void TargetControl(TileControl tile)
        {
            var data = GetData<BooleanTileData>(tile);
            tile.TargetPosition = GetCellPosition(data.RowIndex, GetColumn(data.CurrentValue));
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontalOrSweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
