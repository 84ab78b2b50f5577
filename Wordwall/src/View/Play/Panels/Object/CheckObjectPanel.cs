/*
 * Lays out a grid of check controls, each with a place behind it and a definition label to its
 * right, split into columns. InitializeLayout reads the check size and then tries split layouts.
 * TrySplitLayout measures each label against the width left beside the check columns, and sets
 * panelSize and the column stride. The TargetControl overloads place checks, places and labels by
 * their Position, mapped through GetSplitX and GetSplitY. Every overload depends on columnWidth,
 * which comes from the widest label measured in TrySplitLayout.
 */
namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    using MILATOR.Wordwall.Core.ObjectDatas.Check;
    using MILATOR.Wordwall.Core.ObjectDatas.Label;
    using MILATOR.Wordwall.Core.ObjectDatas.Place;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.View.Play.Controls;
    
    using System;
    using System.Windows;

    public class CheckObjectPanel : ObjectPanel, ICheckObjectPanel
    {
        private const double placeGap = 20;
        private const double marginGap = 30;
        private const double splitGap = 100;
        /// <summary>
        /// Widest measured label width. It is only ever raised here, so it carries over between
        /// TrySplitLayout calls.
        /// </summary>
        private double definitionWidth;
        private double checkHeight;
        private double checkWidth;
        private double columnWidth;

        private int GetPosition(PlaceControl obj)
        {
            return (obj.ObjectData as CheckPlaceData).Position;
        }

        private int GetPosition(CheckControl obj)
        {
            return (obj.ObjectData as CheckCheckData).Position;
        }

        private int GetPosition(LabelControl obj)
        {
            return (obj.ObjectData as CheckLabelData).Position;
        }

        protected override void InitializeLayout()
        {
            // Keeps the size of the last check enumerated, so all checks are taken to share one
            // size. With no checks, both values stay 0.
            foreach (var check in checks)
            {
                this.checkHeight = check.Height;
                this.checkWidth = check.Width;
            }

            TrySplitLayouts();
        }

        protected override bool TrySplitLayout(int split)
        {
            double checkColumnHeight = this.checkHeight * this.splitTilesPerColumn;
            // Example: checkWidth 60 and split 2 give 60*2 + 100 + 20 + 30 = 270 of width not used
            // by labels.
            double checkColumnWidth = this.checkWidth * split + (split - 1) * splitGap + placeGap + marginGap;
            foreach (var label in this.labels)
            {
                label.Alignment = System.Windows.TextAlignment.Left;
                // This is the width the panel could have at this height under the screen aspect
                // ratio. What remains after the check columns is offered to the label, but never
                // less than two check widths.
                double maxButtonWidth = checkColumnHeight * this.ScreenAspectRatio;
                double maxDefinitionWidth = maxButtonWidth - checkColumnWidth;
                label.ForceMeasure(
                        Math.Max(checkWidth * 2, maxDefinitionWidth),
                        true,
                        this.checkHeight,
                        true);
                if (label.Width > definitionWidth)
                {
                    definitionWidth = label.Width;
                }
            }

            // Horizontal stride from one split column to the next: the check, the gap to the
            // label, the widest label and the gap between columns.
            columnWidth = this.checkWidth + placeGap + splitGap + definitionWidth;

            this.panelSize = new Size(checkColumnWidth + this.definitionWidth * split, checkColumnHeight);
            return true;
        }

        protected override void TargetControl(LabelControl label)
        {
            // The label sits to the right of its check and is centred vertically in the check's
            // row.
            label.TargetPosition = new Point(
                this.chipPanelOffset + checkWidth + placeGap + columnWidth * GetSplitX(GetPosition(label)),
                (checkHeight - label.Height) / 2 + checkHeight * GetSplitY(GetPosition(label)));
        }

        protected override void TargetControl(CheckControl check)
        {
            check.TargetPosition = new Point(
                this.chipPanelOffset + columnWidth * GetSplitX(GetPosition(check)),
                checkHeight * GetSplitY(GetPosition(check)));
        }

        protected override void TargetControl(PlaceControl place)
        {
            // The place spans the whole column stride, covering its check and its label together.
            place.Width = columnWidth;
            place.Height = checkHeight;
            place.TargetPosition = new Point(
                this.chipPanelOffset + columnWidth * GetSplitX(GetPosition(place)),
                checkHeight * GetSplitY(GetPosition(place)));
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
