/*
 * Lays out a horizontal carousel one tile wide, with an optional title strip above it.
 * InitializeLayout sizes the panel from the tile size and the first label. Each tile's
 * TargetControl call then places the tile by how far its Position is from Offset, so changing
 * Offset and retargeting slides the strip. Only tiles within two steps of Offset stay visible.
 */
namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.View.Play.Controls;
    
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Timers;

    public class CarouselObjectPanel : ObjectPanel, ICarouselObjectPanel
    {
        private bool hasTitle;
        /// <summary>
        /// Vertical space reserved for the title. Tiles are placed this far down, so
        /// InitializeLayout must set it before any tile is targeted.
        /// </summary>
        private double titleHeight;
        public int Offset { get; set; }

        private int GetPosition(TileControl obj)
        {
            // The tile data must implement IPositionTileData; otherwise the as-cast yields null
            // and reading Position throws.
            return (obj.ObjectData as IPositionTileData).Position;
        }

        protected override void InitializeLayout()
        {
            hasTitle = labels.Count > 0;

            panelSize.Width = tileSize.Width;
            panelSize.Height = tileSize.Height;

            if (hasTitle)
            {
                var label = labels[0];
                titleHeight = 80;
                panelSize.Height += titleHeight;
                label.Width = panelSize.Width;
                label.Height = titleHeight;
                label.Alignment = System.Windows.TextAlignment.Center;
            }
            else
            {
                titleHeight = 0;
            }
        }

        protected override void TargetControl(LabelControl label)
        {
            label.TargetPosition = new Point(0, 0);
        }

        protected override void TargetControl(TileControl tile)
        {
            var offsetTile = GetPosition(tile) - Offset;
            // Example: Offset 5 and Position 7 give offsetTile 2, visible at x = 2 tile widths.
            // Position 8 gives 3, so that tile is hidden but still moved, and it is already in
            // place when Offset changes.
            var tileVisible = offsetTile >= -2 && offsetTile <= +2;

            tile.Visibility = tileVisible ? Visibility.Visible : Visibility.Hidden;
            tile.TargetPosition = new Point(offsetTile * tileSize.Width, titleHeight);
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepHorizontal, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
