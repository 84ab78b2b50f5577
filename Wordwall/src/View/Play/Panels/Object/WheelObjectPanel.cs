/*
 * Lays out a square wheel panel. Every tile that is not eliminated targets the same spot, and a
 * static arrow sits off the left edge, centred vertically. Appearing scans the objects in order,
 * and flipping sweeps horizontally.
 */
using System;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Application;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    #region WheelObjectPanel
    public class WheelObjectPanel : ObjectPanel, IWheelObjectPanel
    {
        private const double wheelMargin = 60;
        #region Layout methods
        protected override void InitializeLayout()
        {
            // For example, tiles 100 high give a 320×320 square. InitializeLayout needs at least
            // one static control, because it reads statics[0].
            double square = (tileSize.Height + wheelMargin) * 2;
            panelSize = new Size(square, square);
            StaticControl sc = statics[0];
            sc.Width = sc.Height = 320;
        }
        protected override void TargetControl(TileControl tile)
        {
            if (!tile.IsEliminated)
            {
                // The tile's horizontal centre lands at wheelMargin + tile.Height, which is the
                // middle of the square when the tile's height equals tileSize.Height. Eliminated
                // tiles keep their previous target.
                tile.TargetPosition = new Point(wheelMargin + tile.Height - tile.Width / 2, wheelMargin);
            }
        }
        protected override void TargetControl(StaticControl arrow)
        {
            // Centred vertically, 50 units left of the panel.
            arrow.TargetPosition = new Point(-50, panelSize.Height / 2 - arrow.Height / 2);
        }
        #endregion

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }
        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanOrdered, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
    #endregion
}
