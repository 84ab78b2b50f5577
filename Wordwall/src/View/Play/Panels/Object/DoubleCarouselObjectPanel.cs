/*
 * Lays out two tile columns side by side, for the left and right hand, which scroll vertically
 * together. Each tile's column comes from its HandSide, and its height comes from how far its
 * Position is from Offset. Changing Offset and retargeting therefore scrolls both columns. The
 * panel is one tile high, and only tiles within two steps of Offset are visible.
 */
namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.ObjectPanel;
    using MILATOR.Wordwall.Core.View;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
    using MILATOR.Wordwall.View.Play.Controls;
    
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;
    using SharpDX.XAudio2;

    public class DoubleCarouselObjectPanel : ObjectPanel, IDoubleCarouselObjectPanel
    {
        private const double tileGap = 40;
        private const double circularOffsetCoefficient = 15;

        public int Offset { get; set; }

        private int GetPosition(TileControl obj)
        {
            // The tile data must implement IDoublePositionTileData; otherwise the as-cast gives
            // null and reading the property throws.
            return (obj.ObjectData as IDoublePositionTileData).Position;
        }

        private HandEnum GetHandSide(TileControl obj)
        {
            return (obj.ObjectData as IDoublePositionTileData).HandSide;
        }

        protected override void InitializeLayout()
        {
            panelSize.Width = tileSize.Width * 2 + tileGap;
            panelSize.Height = tileSize.Height;
        }

        protected override void TargetControl(TileControl tile)
        {
            var offsetTile = GetPosition(tile) - Offset;
            var tileVisible = offsetTile >= -2 && offsetTile <= +2;

            tile.Visibility = tileVisible ? Visibility.Visible : Visibility.Hidden;
            // Example: Offset 3 and Position 2 on the right hand give x = tile width + 40 and y =
            // -1 tile height. That places the tile above the panel, yet it is still visible.
            tile.TargetPosition = new Point(GetHandSide(tile) == HandEnum.Left ? 0 : tileSize.Width + tileGap, offsetTile * tileSize.Height);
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
