/*
 * Lays out tiles, their places and their labels as a list split into side-by-side columns, each
 * pairing a tile slot with a label. TrySplitLayout measures the labels for a split and sizes the
 * panel. InitializeLayout then gives every label the widest width found. The TargetControl
 * overloads share one column stride, so a tile and a place with the same Position overlap, and
 * labels sit on the side set by LabelAlign.
 */
using System;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Animation;


namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class ListObjectPanel : ObjectPanel, IListObjectPanel
    {
        private int GetPosition(TileControl obj) { return ((ListTileData)obj.ObjectData).Position; }
        private int GetPosition(PlaceControl obj) { return ((ListPlaceData)obj.ObjectData).Position; }
        private int GetPosition(LabelControl obj) { return ((PositionLabelData)obj.ObjectData).Position; }

        private const double minimumLabelToTileRatio = 2, placeGap = 30, splitGap = 100;

        private double sortedHeight, labelWidth;

        public LabelAlignEnum LabelAlign { get; set; }

        protected override void InitializeLayout()
        {
            TrySplitLayouts(4, false);

            foreach (LabelControl label in labels)
                label.Width = labelWidth;
        }

        protected override bool TrySplitLayout(int split)
        {
            sortedHeight = tileSize.Height * splitTilesPerColumn;

            // Despite its name, this is the width of the tile columns and the gaps between them,
            // with no labels counted.
            var maxLabelWidth = tileSize.Width * split + (split - 1) * splitGap;

            labelWidth = 0;

            // The width that matches the screen aspect at this height. What remains after the
            // tiles is shared out as label room per column, but it is never less than two tile
            // widths. For tile 100x40, 10 tiles per column, split 2 and aspect 1.6, the panel is
            // 640 by 400, leaving 170 per label, so labels are measured at 200.
            double maxWidth = sortedHeight * ScreenAspectRatio;
            double spaceForLabels = (maxWidth - maxLabelWidth) / split;
            double measureWidth = Math.Max(tileSize.Width * minimumLabelToTileRatio, spaceForLabels);

            foreach (LabelControl label in labels)
            {
                // Labels on the left get right-aligned text so it hugs the tiles, and labels on
                // the right get left-aligned text.
                label.Alignment = LabelAlign == LabelAlignEnum.Left ? TextAlignment.Right : TextAlignment.Left;
                label.ForceMeasure(measureWidth, true, tileSize.Height, false);

                if (label.Width > labelWidth) labelWidth = label.Width;
            }

            // placeGap is counted once, matching the single offset the TargetControl overloads add
            // before the column stride.
            panelSize = new Size((tileSize.Width + labelWidth) * split + (split - 1) * splitGap + placeGap, sortedHeight);

            return true;
        }

        protected override void TargetControl(TileControl tile)
        {
            // Labels on the left push the tile column right by the label width plus placeGap. Each
            // further split column adds one stride of tile, label and splitGap.
            tile.TargetPosition = new Point(chipPanelOffset + (LabelAlign == LabelAlignEnum.Left ? labelWidth + placeGap : 0) + GetSplitX(GetPosition(tile)) * (tileSize.Width + labelWidth + splitGap), tileSize.Height * GetSplitY(GetPosition(tile)));
        }

        protected override void TargetControl(PlaceControl place)
        {
            place.TargetPosition = new Point(chipPanelOffset + (LabelAlign == LabelAlignEnum.Left ? labelWidth + placeGap : 0) + GetSplitX(GetPosition(place)) * (tileSize.Width + labelWidth + splitGap), tileSize.Height * GetSplitY(GetPosition(place)));
        }

        protected override void TargetControl(LabelControl label)
        {
            // Labels on the right start after the tile width plus placeGap.
            label.TargetPosition = new Point(chipPanelOffset + (LabelAlign == LabelAlignEnum.Left ? 0 : tileSize.Width + placeGap) + GetSplitX(GetPosition(label)) * (tileSize.Width + labelWidth + splitGap), tileSize.Height * GetSplitY(GetPosition(label)));
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
