/*
 * Positions the tiles, places and labels of a sorting board where tiles sit either in one shared
 * unsorted area or in per-group rows of places, each group row headed by a label. InitializeLayout
 * first measures the group grid from the places' group and position indices. It then hands four
 * candidate arrangements to TrySplitLayouts: horizontal ones with one, two or three side-by-side
 * columns of groups, and a vertical one. Each candidate fills the shared unsorted field and
 * panelSize, and the TargetControl overloads read that field and the group sizes, so they depend
 * on InitializeLayout having run first.
 */
using System;
using System.Linq;

using System.Windows;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using System.Text.RegularExpressions;
namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    // MODE.GROUP_LIST_SORT
    public class GroupListSortObjectPanel : ObjectPanel, IGroupListSortObjectPanel
    {
#region Vertical Layout Parameters
        /// <summary>
        /// Vertical space between a group's tile row and the next group's header; it is part of
        /// every group's height, header plus gap plus one tile.
        /// </summary>
        private double rowGap = 30;
#endregion
#region Horizontal Layout Parameters
        /// <summary>
        /// Horizontal gap between adjacent columns of groups, added once for each column after the
        /// first.
        /// </summary>
        private const double splitGap = 100;
        private const double headerHeight = 80;
        /// <summary>
        /// Spacing handed only to the horizontal unsorted layout; the vertical layout uses rowGap
        /// instead.
        /// </summary>
        private const double unsortedGap = 200;
#endregion

        private int groupCount;
        private double groupWidth;
        private double groupHeight;
        private int maxTilesInGroup;
        /// <summary>
        /// Layout of the unsorted area set by each layout candidate; its XOffset and YOffset shift
        /// every group label, place and tile away from the unsorted area.
        /// </summary>
        private UnsortedHelper.Layout unsorted;

        /// <summary>
        /// These accessors cast ObjectData with as, so every place, label and tile must carry the
        /// matching GroupListSort data type or the property read throws.
        /// </summary>
        private int GetPositionWithinGroup(PlaceControl place) { return (place.ObjectData as GroupListSortPlaceData).PositionWithinGroup; }
        private int GetGroup(PlaceControl place) { return (place.ObjectData as GroupListSortPlaceData).Group; }
        private bool GetIsUnsorted(PlaceControl place) { return (place.ObjectData as GroupListSortPlaceData).IsUnsorted; }

        private int GetGroup(LabelControl label) { return (label.ObjectData as GroupListSortLabelData).Group; }
        private bool GetIsUnsorted(LabelControl label) { return (label.ObjectData as GroupListSortLabelData).IsUnsorted; }

        private int GetGroup(TileControl tile) { return (tile.ObjectData as GroupListSortTileData).Group; }
        private int GetUnsortedPosition(TileControl tile) { return (tile.ObjectData as GroupListSortTileData).UnsortedPosition; }
        private bool GetIsUnsorted(TileControl tile) { return (tile.ObjectData as GroupListSortTileData).IsUnsorted; }
        private int GetPositionWithinGroup(TileControl tile) { return (tile.ObjectData as GroupListSortTileData).PositionWithinGroup; }

        protected override void InitializeLayout()
        {
            {
                // Group and position indices are zero-based, so the largest of each plus one gives
                // the counts; places with groups 0 to 2 and positions 0 to 3 give groupCount 3,
                // maxTilesInGroup 4 and groupWidth four tile widths.
                int maxGroup = 0;
                int maxPositionWithinGroup = 0;
                foreach (PlaceControl place in this.places)
                {
                    if (this.GetGroup(place) > maxGroup)
                        maxGroup = this.GetGroup(place);
                    if (this.GetPositionWithinGroup(place) > maxPositionWithinGroup)
                        maxPositionWithinGroup = this.GetPositionWithinGroup(place);
                }
                this.groupCount = maxGroup + 1;
                this.maxTilesInGroup = maxPositionWithinGroup + 1;
                this.groupHeight = headerHeight + this.rowGap + this.tileSize.Height;
                this.groupWidth = this.tileSize.Width * this.maxTilesInGroup;
            }

            // Candidates are passed in this order, from fewest columns of groups to the vertical
            // arrangement; each returns true after setting splitTilesPerColumn, unsorted and
            // panelSize.
            this.TrySplitLayouts(
                () => this.TryHorizontalLayout(1),
                () => this.TryHorizontalLayout(2),
                () => this.TryHorizontalLayout(3),
                () => this.TryVerticalLayout());

            // The board expects one place flagged as unsorted; Find returns null if there is none,
            // and the next line then throws.
            PlaceControl unsortedPlace = this.places.Find(p => (p.ObjectData as GroupListSortPlaceData).IsUnsorted);
            unsortedPlace.Visibility = Visibility.Visible;
            // PlaceMargin is added on both sides so the frame encloses the whole area;
            // TargetControl starts it PlaceMargin above the area's top to match.
            unsortedPlace.Width = this.unsorted.Width + this.unsorted.PlaceMargin * 2;
            unsortedPlace.Height = this.unsorted.Height + this.unsorted.PlaceMargin * 2;

            foreach (LabelControl label in this.labels)
            {
                label.Alignment = TextAlignment.Center;
                if (this.GetIsUnsorted(label))
                {
                    label.Visibility = Visibility.Visible;
                    label.Width = this.unsorted.Width;
                    label.Height = headerHeight;
                }
                else
                {
                    // Group labels span exactly groupWidth, so centered text sits over the middle
                    // of the group's row.
                    label.Width = this.tileSize.Width * this.maxTilesInGroup;
                    label.Height = headerHeight;
                }
            }
        }

        private bool TryVerticalLayout()
        {
            // In the vertical arrangement every group goes in a single column, so a column holds
            // groupCount groups.
            this.splitTilesPerColumn = this.groupCount;
            this.unsorted = UnsortedHelper.GetVerticalLayout(
                this.tiles.Count, this.maxTilesInGroup, rowGap, headerHeight, this.tileSize.Width, this.tileSize.Height);

            // Width is the unsorted layout's width alone, while height stacks every group band
            // above the unsorted area's total height.
            this.panelSize = new Size(
                this.unsorted.Width,
                (headerHeight + this.tileSize.Height + rowGap) * this.groupCount + this.unsorted.TotalHeight);
            return true;
        }

        private bool TryHorizontalLayout(int split)
        {
            // Ceiling division gives the groups per column, kept at least 1; for 5 groups, split 2
            // gives (5 + 1) / 2 = 3 and split 3 gives (5 + 2) / 3 = 2.
            this.splitTilesPerColumn = Math.Max((this.groupCount + (split - 1)) / split, 1);

            double placesHeight = (headerHeight + this.tileSize.Height + rowGap) * this.splitTilesPerColumn;

            this.unsorted = UnsortedHelper.GetHorizontalLayout(
                this.tiles.Count, unsortedGap, headerHeight, this.tileSize.Width, this.tileSize.Height, placesHeight);

            // Width is split columns of full group width, plus the space the unsorted area takes
            // on the left, plus the gaps between columns; height is whichever is taller, the group
            // columns or the unsorted area.
            this.panelSize = new Size(
                this.tileSize.Width * this.maxTilesInGroup * split + this.unsorted.XOffset + (split - 1) * splitGap,
                Math.Max(this.unsorted.TotalHeight, placesHeight));
            return true;
        }

        protected override void TargetControl(TileControl tile)
        {
            if (this.GetIsUnsorted(tile))
            {
                // Unsorted tiles take the slot given by their UnsortedPosition in the unsorted
                // layout.
                tile.TargetPosition = new Point(
                    this.chipPanelOffset + UnsortedHelper.GetX(this.unsorted, this.GetUnsortedPosition(tile)),
                    UnsortedHelper.GetY(this.unsorted, this.GetUnsortedPosition(tile)));
            }
            else
            {
                // Sorted tiles use the same formula as their places, so a tile with the same group
                // and position lands exactly on its place; x steps one tile per position plus one
                // group width and gap per column, y one group height per row below the header.
                tile.TargetPosition = new Point(
                    this.chipPanelOffset + this.unsorted.XOffset
                     + this.tileSize.Width * this.GetPositionWithinGroup(tile) + (this.groupWidth + splitGap) * GetSplitX(this.GetGroup(tile)),
                    this.unsorted.YOffset + headerHeight + this.groupHeight * GetSplitY(this.GetGroup(tile)));
            }
        }

        protected override void TargetControl(PlaceControl place)
        {
            if (this.GetIsUnsorted(place))
            {
                // The unsorted place starts below its header label, raised by PlaceMargin so its
                // margin frames the tiles.
                place.TargetPosition = new Point(
                    this.chipPanelOffset,
                    headerHeight - this.unsorted.PlaceMargin);
            }
            else
            {
                place.TargetPosition = new Point(
                    this.chipPanelOffset + this.unsorted.XOffset
                     + this.tileSize.Width * this.GetPositionWithinGroup(place) + (this.groupWidth + splitGap) * GetSplitX(this.GetGroup(place)),
                    this.unsorted.YOffset + headerHeight + this.groupHeight * GetSplitY(this.GetGroup(place)));
            }
        }

        protected override void TargetControl(LabelControl label)
        {
            if (this.GetIsUnsorted(label))
            {
                // The unsorted label sits at the very top, its headerHeight band directly above
                // the unsorted place.
                label.TargetPosition = new Point(this.chipPanelOffset, 0);
            }
            else
            {
                // A group label takes the top of its group band, headerHeight above the row where
                // that group's places and tiles start.
                label.TargetPosition = new Point(
                    this.chipPanelOffset + this.unsorted.XOffset + (this.groupWidth + splitGap) * GetSplitX(this.GetGroup(label)),
                    this.unsorted.YOffset + GetSplitY(this.GetGroup(label)) * this.groupHeight);
            }
        }
        /// <summary>
        /// Flips run as a vertical sweep, the same direction as the appear sequence below.
        /// </summary>
        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }
        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            this.SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
