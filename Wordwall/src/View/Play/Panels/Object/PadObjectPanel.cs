/*
 * Shows one drawing place that fills the whole panel at a fixed height of 768 units, with its
 * width following the screen's aspect ratio. The place sits at the origin, and flip and appear
 * animations run on all objects together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class PadObjectPanel : ObjectPanel, IPadObjectPanel
    {
        const double drawingResolution = 768.0;
        public PadObjectPanel() : base() {
        }
        protected override void InitializeLayout() {
            // Only the first place is used, so the list must hold at least one.
            PlaceControl p = places[0];
            
            // An aspect ratio of 16:9 gives a width of 768 * 16 / 9 ≈ 1365.3.
            p.Width = drawingResolution * ScreenAspectRatio;
            p.Height = drawingResolution;
            panelSize = new Size(p.Width, p.Height);
            
        }

        /// <summary>
        /// No margin is kept around the panel.
        /// </summary>
        public override double ScreenMargin { get { return 0.0; } }
        

        protected override void TargetControl(PlaceControl place) {
            place.TargetPosition = new Point(0.0, 0.0); 
            
        }
        

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode) {
                SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.Together, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode) {
            SequenceObjectsAppear(SequenceDirectionEnum.Together, animationMode, includeTiles, includeNonTiles, soundMode);

        }




    }
}
