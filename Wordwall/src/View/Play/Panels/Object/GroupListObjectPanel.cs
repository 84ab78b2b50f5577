/*
 * Lays out one row per group: a right-aligned name label two tiles wide, a gap, then that group's
 * cells. The group number picks the row and the position within the group picks the column.
 * InitializeLayout sets labelWidth and rowHeight, which all three TargetControl overrides read, so
 * it has to run first. Places and tiles share GetCellPosition, so a tile lands exactly on the
 * place with the same group and position.
 */
using System.Linq;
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
    /// One row per group: the group's name on the left, then its places, each tile on the place
    /// of its current group and position.
    /// </summary>
    public class GroupListObjectPanel : ObjectPanel, IGroupListObjectPanel
    {
        private const double RowGap = 20.0;
        private const double LabelGap = 30.0;
        private const double LabelWidthInTiles = 2.0;

        private double labelWidth;
        private double rowHeight;

        protected override void InitializeLayout()
        {
            int groupCount = labels.Count;
            // The column count is the highest PositionWithinGroup plus one, so positions 0 to 4
            // give 5 columns even if some groups are shorter; with no places there are no columns.
            int columns = places.Count == 0 ? 0 : places.Max(p => GetData<GroupListPlaceData>(p).PositionWithinGroup) + 1;

            labelWidth = tileSize.Width * LabelWidthInTiles;
            // Each row is one tile high plus a 20 gap to the next row.
            rowHeight = tileSize.Height + RowGap;

            foreach (LabelControl label in labels)
            {
                label.Width = labelWidth;
                label.Height = tileSize.Height;
                label.Alignment = TextAlignment.Right;
            }

            panelSize.Width = labelWidth + LabelGap + columns * tileSize.Width;
            // The gap after the last row is taken off; for example, 3 groups with tile height 60
            // give row height 80 and panel height 3 × 80 − 20 = 220.
            panelSize.Height = groupCount * rowHeight - RowGap;
        }

        private Point GetCellPosition(int group, int positionWithinGroup)
        {
            // For example, with tile width 50, labelWidth is 100, so position 2 of group 1 sits at
            // x offset 100 + 30 + 100 = 230 and y 80 when the tile height is 60.
            return new Point(chipPanelOffset + labelWidth + LabelGap + positionWithinGroup * tileSize.Width, group * rowHeight);
        }

        protected override void TargetControl(LabelControl label)
        {
            // Names sit at the panel's left edge, level with the top of their group's row.
            label.TargetPosition = new Point(chipPanelOffset, GetData<GroupListLabelData>(label).Group * rowHeight);
        }

        protected override void TargetControl(PlaceControl place)
        {
            var data = GetData<GroupListPlaceData>(place);
            place.TargetPosition = GetCellPosition(data.Group, data.PositionWithinGroup);
        }

        protected override void TargetControl(TileControl tile)
        {
            var data = GetData<GroupListTileData>(tile);
            tile.TargetPosition = GetCellPosition(data.Group, data.PositionWithinGroup);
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
