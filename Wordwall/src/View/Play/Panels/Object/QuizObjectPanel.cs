/*
 * Lays out a quiz question as a stack: question text on top, then an optional image, then one row
 * of answer tiles, each placed by its Choice index. The row is at least four tiles wide, and a
 * shorter row is centred in it. InitializeLayout sets questionTextHeight and questionImageHeight,
 * which the TargetControl overloads use as vertical offsets.
 */
using System;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class QuizObjectPanel : ObjectPanel, IQuizObjectPanel
    {
        const int minimumWidthInTiles = 4;
        const double questionAnswerMargin = 50.0;
        double questionTextHeight;
        double questionImageHeight;


        protected int GetChoice(TileControl tile) { return ((QuizTileData)tile.ObjectData).Choice; }
        protected override void InitializeLayout() {
            
            // With no tiles the panel is zero-sized, and the stored text and image heights are
            // left unchanged.
            if (tiles.Count == 0) {
                panelSize = new Size(0.0, 0.0);
            }else {
                // Two tiles still give a width of four tile widths.
                panelSize.Width = tileSize.Width * Math.Max(minimumWidthInTiles , tiles.Count);
                if (labels.Count != 0) {
                    LabelControl lbl = labels[0];
                    lbl.Alignment = TextAlignment.Center;
                    // The label is measured at the panel width with unbounded height, and the
                    // margin below it is added to its height.
                    lbl.ForceMeasure(panelSize.Width, false, Double.PositiveInfinity, true);
                    questionTextHeight = lbl.Height + questionAnswerMargin;
                } else {
                    questionTextHeight = 0.0;
                }

                if (images.Count != 0) {
                    ImageControl img = images[0];
                    img.Width = tileSize.Width * Math.Max(minimumWidthInTiles, tiles.Count);
                    // Sets the image height and records it: two tile widths plus the margin.
                    questionImageHeight = img.Height = tileSize.Width * 2 + questionAnswerMargin;

                } else {
                    questionImageHeight = 0.0;
                }
                panelSize.Height = tileSize.Height + questionImageHeight + questionTextHeight;
            }
        }

        protected override void TargetControl(TileControl tile) {
            // A row of fewer than four tiles is centred: 2 tiles 100 wide are shifted by 100 * (4
            // - 2) / 2 = 100.
            double xShift = tiles.Count < minimumWidthInTiles ? tileSize.Width * (minimumWidthInTiles- tiles.Count)/2.0 : 0.0;
            tile.TargetPosition = new Point(chipPanelOffset + GetChoice(tile) * tileSize.Width + xShift, questionImageHeight + questionTextHeight);
        }

        protected override void TargetControl(LabelControl label) {
            label.TargetPosition = new Point((panelSize.Width - label.Width) / 2.0, 0.0);
        }

        protected override void TargetControl(ImageControl image) {
            image.TargetPosition = new Point(chipPanelOffset, questionTextHeight);
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode) {
                // Flip and appear animations both sweep vertically.
                SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode) {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
