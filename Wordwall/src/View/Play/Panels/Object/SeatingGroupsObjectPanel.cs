using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    /// <summary>
    /// Seats tiles in groups of GroupSize side by side, arranging the groups into columns and rows
    /// through the base split mechanism. InitializeLayout reads the group size from the first tile,
    /// derives a column width and then calls TrySplitLayouts. The overrides here turn a split count
    /// into group rows per column and a panel size. Each tile's group index, not its own index,
    /// picks its column and row, and its position within the group offsets it horizontally. Places
    /// are hidden.
    /// </summary>
    public class SeatingGroupsObjectPanel : ObjectPanel, ISeatingGroupsObjectPanel
    {
        private const double HorizontalMargin = 5;
        private const double VerticalMargin = 50;
        private const double ColumnMargin = 100;

        private double columnWidth;
        private int groupSize;

        protected override void CalculateSplitTilesPerColumn(int split)
        {
            int tilesCount = this.tiles.Count;
            // The integer division is a ceiling, at least 1. E.g. 10 tiles and split 3 give
            // (10+2)/3 = 4 tiles per column.
            double splitTilesPerColumnReal = (Math.Max((tilesCount + (split - 1))/split, 1));
            // The value counts rows of groups, e.g. 4 tiles with groupSize 2 give Ceiling(2.0) = 2
            // rows.
            this.splitTilesPerColumn = (int)Math.Ceiling(splitTilesPerColumnReal / groupSize);
        }

        protected override void InitializeLayout()
        {
            // Fallback used when there are no tiles; otherwise the first tile's GroupSize applies
            // to all.
            groupSize = 2;
            var tile = this.tiles.FirstOrDefault();
            if (tile != null)
            {
                var data = tile.ObjectData as Core.ObjectDatas.Tile.SeatingGridTileData;
                groupSize = data.GroupSize;
            }
            // Includes the margin between columns, e.g. tile width 100 and group size 2 give 105*2
            // + 100 = 310.
            this.columnWidth = (this.tileSize.Width + HorizontalMargin) * groupSize + ColumnMargin;
            this.TrySplitLayouts();
        }

        protected override bool TrySplitLayout(int split)
        {
            double groupWidth = (this.tileSize.Width + HorizontalMargin) * groupSize;
            // The last column needs only the group itself, e.g. split 3 gives 210 + 2*310 = 830.
            this.panelSize.Width = groupWidth + (split - 1) * columnWidth;
            this.panelSize.Height = (this.tileSize.Height + VerticalMargin) * this.splitTilesPerColumn;
            // Any split is accepted, since the size always fits.
            return true;
        }

        protected override void TargetControl(TileControl tile)
        {
            int positionWithinGroup, groupIndex, splitXIndex, splitYIndex;

            var data = tile.ObjectData as Core.ObjectDatas.Tile.SeatingGridTileData;
            positionWithinGroup = data.PositionWithinGroup.Value;
            groupIndex = data.GroupIndex.Value;
            splitXIndex = GetSplitX(groupIndex);
            splitYIndex = GetSplitY(groupIndex);

            // E.g. seat 1 in a group placed in split column 2 with tile width 100 gives X =
            // chipPanelOffset + 105 + 620.
            tile.TargetPosition = new Point(chipPanelOffset + positionWithinGroup * (this.tileSize.Width + HorizontalMargin) + (splitXIndex * this.columnWidth),
                                            splitYIndex * (this.tileSize.Height + VerticalMargin));

        }

        protected override void TargetControl(PlaceControl place)
        {
            // Only tiles are shown in this layout.
            place.Visibility = Visibility.Hidden;
        }

        public override void OnPanelEventFlip(Core.View.AnimationEnum animationMode, Core.View.PlaySoundEnum soundMode)
        {
            this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode, 0);
        }

        public override void OnPanelEventAppear(Core.View.AnimationEnum animationMode, bool includeTiles,
            bool includeNonTiles, Core.View.PlaySoundEnum soundMode)
        {
            this.SequenceObjectsAppear(SequenceDirectionEnum.SweepHorizontal, animationMode, includeTiles, includeNonTiles,
                soundMode);
        }
    }
}
