/*
 * Lays out a pie chart whose slices come from the panel's pies, with an optional main title above,
 * category labels at each slice's rim, chip places set inside non-empty slices, and a strip of
 * poll letters along the bottom. InitializeLayout sets the pies' size, measures labels and counts
 * the poll letters, and then fixes panelSize, which the TargetControl overloads later read. Each
 * place and category label finds its pie by matching Category and takes its angle from the pie's
 * PositionAngle and SweepAngle, measured in degrees clockwise from the top. Slices with no
 * positive Value get no chip place and no category label.
 */
using System;
using System.Linq;
using System.Windows;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectDatas.Bar;
using MILATOR.Wordwall.Core.ObjectDatas.Place;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class PieChartObjectPanel : ObjectPanel, IPieChartObjectPanel
    {
        const double WheelMargin = 50.0;
        const double PieSegmentSize = 160.0;
        const double labelHeight = 40.0;
        const double pollLetterHeight = 40.0;
        const double bigLabelHeight = 80.0;
        /// <summary>
        /// Both fields are reset at the start of each InitializeLayout so that a repeated layout
        /// does not build on old values.
        /// </summary>
        double mainTitleHeight = 0.0;
        int numberOfPollLetters  =0;


        PieChipPlaceData GetData(PlaceControl place) { return GetData<PieChipPlaceData>(place); }
        PieLabelData GetData(LabelControl label) { return GetData<PieLabelData>(label); }
        PieData GetData(PieControl pie) { return GetData<PieData>(pie); }
        protected override void InitializeLayout() {
            mainTitleHeight = 0.0;
            
            
            // Equals 2 * (WheelMargin + PieSegmentSize) = 2 * (50 + 160) = 420, which is the wheel
            // plus its margin on both sides.
            double panelsize = 420.0;
            numberOfPollLetters = 0;
            
            foreach (PieControl pie in pies) {
                
                pie.Height = PieSegmentSize;
                // Geometry is rebuilt after Height changes so that the drawn segment matches the
                // new size.
                pie.UpdateSegmentGeometry();
            }

            PieLabelData labelData;
            foreach (LabelControl label in labels){
                labelData = GetData(label);
                if (labelData.LabelType == PieLabelTypeEnum.MainTitle) {
                    label.Width = panelsize;
                    label.Height = bigLabelHeight;
                    label.Alignment = TextAlignment.Center;
                    mainTitleHeight = bigLabelHeight;
                }

                if (labelData.LabelType == PieLabelTypeEnum.Category){
                    // Category labels are measured on a single line of unlimited width at the
                    // poll-letter height, so their Width is known before TargetControl aligns
                    // them.
                    label.ForceMeasure(Double.MaxValue, true, pollLetterHeight, true);
                } 

                if (labelData.LabelType == PieLabelTypeEnum.PollLetter){
                    numberOfPollLetters++;
                } 
            }
            // With a title and poll letters: 420 + 80 + 40 = 540.
            double panelHeight = panelsize + mainTitleHeight + (numberOfPollLetters != 0 ?  pollLetterHeight : 0.0);
            panelSize = new Size(panelsize, panelHeight);
        }

        protected override void TargetControl(PieControl pie) {
            // x subtracts half the pie's Width from WheelMargin + Height, so a pie twice as wide
            // as it is high starts at WheelMargin: 50 + 160 - 160 = 50.
            pie.TargetPosition = new Point(
                chipPanelOffset + WheelMargin + pie.Height - pie.Width / 2, 
                WheelMargin + mainTitleHeight);
        }

        protected override void TargetControl(PlaceControl place) {
            // The place starts collapsed, so it stays collapsed when its slice is empty and the
            // method returns early.
            place.Visibility = Visibility.Collapsed;
            PieChipPlaceData pi = GetData(place);
            int c = pi.Position;
            PieControl p = Pies.First(pie => { return GetData(pie).Category == c; });
            if (GetData(p).Value <= 0) {
                return;
            }
            
            Point centre = new Point(chipPanelOffset + WheelMargin + PieSegmentSize, mainTitleHeight + WheelMargin + PieSegmentSize);
            Double sizePercent = .6;
            // The slice's mid-angle. Because x uses sin and y uses -cos, 0° points up and angles
            // run clockwise on screen: PositionAngle 0 with SweepAngle 90 gives 45°, placing the
            // centre 96 units out (0.6 of 160) at about (+67.9, -67.9).
            Double outsideSegmeentAngle = p.SweepAngle / 2 + p.PositionAngle;
            Double outsideSegementAngleRadians = outsideSegmeentAngle * (Math.PI / 180.0);
            // Half the place's side grows with the slice up to 90°: a sweep of 90 gives 160 * 90 *
            // 0.006 = 86.4, and a sweep of 30 gives 28.8. Subtracting it from both coordinates
            // centres the place on the point.
            Double adjust = PieSegmentSize * Math.Min(p.SweepAngle, 90.0) * 0.006;
            Point target = new Point(centre.X + PieSegmentSize * Math.Sin(outsideSegementAngleRadians) * sizePercent  - adjust, centre.Y - PieSegmentSize * Math.Cos(outsideSegementAngleRadians) * sizePercent - adjust);
            // Compared before assigning, so ChipPanel is invalidated only when the place actually
            // moves.
            bool changedTarget = target != place.TargetPosition;
            place.TargetPosition = target;
            place.Width = adjust * 2.0;
            place.Height = adjust * 2.0;
            place.ChipAlign = ChipAlignEnum.Center;
            
            
            if (changedTarget && ChipPanel != null) {
                ChipPanel.Invalidate();
            }

        }
         protected override void TargetControl(LabelControl pieChartLabel) {
             PieLabelData pieLabelData = GetData(pieChartLabel);
             Point centre = new Point(chipPanelOffset + WheelMargin + PieSegmentSize, mainTitleHeight + WheelMargin + PieSegmentSize);
            switch (pieLabelData.LabelType){
                case PieLabelTypeEnum.MainTitle:
                    pieChartLabel.TargetPosition = new Point((panelSize.Width - pieChartLabel.Width)/2, 0.0);
                    break;
                case PieLabelTypeEnum.NoData:
                    pieChartLabel.Width = 500;
                    pieChartLabel.Height = pollLetterHeight;
                    pieChartLabel.TargetPosition = new Point(centre.X - pieChartLabel.Width/2, centre.Y - pieChartLabel.Height /2.0);
                    // The message is shown only when no pie has a positive Value; otherwise it is
                    // Hidden.
                    bool anyvisible = pies.Find(p => GetData(p).Value > 0) != null;
                    pieChartLabel.Visibility = anyvisible  ? Visibility.Hidden : Visibility.Visible;
                    pieChartLabel.Alignment = TextAlignment.Center;
                    break;
                case PieLabelTypeEnum.PollLetter:
                    // Poll letters split the panel width equally: 3 letters in 420 give 140 each,
                    // and Category 2 sits at x = 280 on the bottom strip.
                    pieChartLabel.Width = panelSize.Width /numberOfPollLetters;
                    pieChartLabel.Height = pollLetterHeight;
                    pieChartLabel.Alignment = TextAlignment.Center;
                    pieChartLabel.TargetPosition = new Point(pieLabelData.Category * panelSize.Width / numberOfPollLetters , panelSize.Height - pollLetterHeight);
                    break;
                case PieLabelTypeEnum.Category:
                    int c = pieLabelData.Category;
                    PieControl  p = Pies.First(pie => { return GetData(pie).Category == c; });
                    if (GetData(p).Value <= 0) {
                        pieChartLabel.Visibility = Visibility.Collapsed;
                        break;
                    }

                    pieChartLabel.Visibility = Visibility.Visible;
                    Double outsideAngle = p.SweepAngle / 2 + p.PositionAngle;
                    Double outsideAngleRadians = outsideAngle * (Math.PI / 180.0);
                    // Anchor on the rim at the slice's mid-angle, at the full radius.
                    Point target = new Point(centre.X + PieSegmentSize * Math.Sin(outsideAngleRadians), centre.Y - PieSegmentSize * Math.Cos(outsideAngleRadians));
                    Double deltaX = target.X - centre.X, deltaY = target.Y - centre.Y;
                    // A 10-unit dead zone around the vertical axis: on the left, labels are
                    // right-aligned and moved left by their width so the text ends at the rim;
                    // near the axis they are centred.
                    if (deltaX < -10.0) {
                        pieChartLabel.Alignment = TextAlignment.Right;
                        target.X -= pieChartLabel.Width;
                    }else if (deltaX > 10.0) {
                        pieChartLabel.Alignment = TextAlignment.Left;
                    }else {
                        pieChartLabel.Alignment = TextAlignment.Center;
                        target.X -= pieChartLabel.Width/2;
                    }

                    // Above the centre the label is moved up by its height, below it hangs from
                    // the anchor, and within 10 units of the horizontal axis it is centred
                    // vertically.
                    if (deltaY < -10.0) {
                        target.Y -= pieChartLabel.Height;
                    }else if (deltaY > 10.0) {
                    }else {
                        target.Y -= pieChartLabel.Height /2;
                        
                    }
                    pieChartLabel.TargetPosition = target;
                    break;
                 
            }
             
         }

        
        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode) {
                // Flips sweep horizontally, while appearing objects follow ScanOrdered.
                SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode) {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanOrdered, animationMode, includeTiles, includeNonTiles, soundMode);
        }

        
    }
}
