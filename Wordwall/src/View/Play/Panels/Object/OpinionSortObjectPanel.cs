/*
 * Lays out an opinion grid beside an unsorted area that holds tiles not yet placed on the scale.
 * InitializeLayout gives the base TrySplitLayouts a horizontal and a vertical builder; each one
 * fills splitTilesPerColumn, the UnsortedHelper layout in unsorted, and panelSize together, so
 * those fields stay consistent. Sorted tiles, places and labels are then shifted by
 * unsorted.XOffset and YOffset, while unsorted ones take slots from UnsortedHelper. A tile with an
 * average position is drawn at that fractional spot on the scale instead of its own position.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using System.Windows;

using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core;


namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class OpinionSortObjectPanel : ObjectPanel, IOpinionSortObjectPanel
    {
        public int ScalePositions { get; set; }
        public int Rows { get; set; }
        const double unsortedGap = 200.0;
        const double splitGap = 100.0;
        const double rowGap = 50.0;
        const double headerHeight = 80.0;

        /// <summary>
        /// AveragePositionOnScale is nullable, and the cast in GetAveragePositionOnScale throws on
        /// null, so this check has to come first.
        /// </summary>
        bool HasAveragePositionOnScale(TileControl tile) { return ((OpinionSortTileData)tile.ObjectData).AveragePositionOnScale != null; }
        double GetAveragePositionOnScale(TileControl tile) { return (double)((OpinionSortTileData)tile.ObjectData).AveragePositionOnScale; }

        
        int GetPositionOnScale(TileControl tile) { return ((OpinionSortTileData)tile.ObjectData).PositionOnScale; }
        int GetPositionOnScale(LabelControl tile) { return ((OpinionSortLabelData)tile.ObjectData).PositionOnScale; }
        int GetPositionOnScale(PlaceControl tile) { return ((OpinionSortPlaceData)tile.ObjectData).PositionOnScale; }
        int GetRow(TileControl tile) { return ((OpinionSortTileData)tile.ObjectData).Row; }
        int GetRow(PlaceControl tile) { return ((OpinionSortPlaceData)tile.ObjectData).Row; }
        bool GetIsUnsorted(TileControl tile) { return ((OpinionSortTileData)tile.ObjectData).IsUnsorted; }
        bool GetIsUnsorted(PlaceControl tile) { return ((OpinionSortPlaceData)tile.ObjectData).IsUnsorted; }
        bool GetIsUnsorted(LabelControl tile) { return ((OpinionSortLabelData)tile.ObjectData).IsUnsorted; }
        int GetUnsortedPosition(TileControl tile) { return ((OpinionSortTileData)tile.ObjectData).UnsortedPosition; }

        /// <summary>
        /// Set by whichever layout builder last ran; every TargetControl overload reads its
        /// offsets, sizes and PlaceMargin.
        /// </summary>
        UnsortedHelper.Layout unsorted;
        double columnWidth;

        protected override void InitializeLayout() {
            
            // Both builders return true.
            TrySplitLayouts(TryHorizontalLayout, TryVerticalLayout);

            columnWidth =  tileSize.Width * ScalePositions + splitGap ;

            // The first place flagged IsUnsorted becomes the frame of the unsorted area, sized to
            // that area plus PlaceMargin on each side.
            PlaceControl unsortedPlace = places.Find(p => ((OpinionSortPlaceData)p.ObjectData).IsUnsorted);
            unsortedPlace.Visibility = Visibility.Visible;
            unsortedPlace.Width = unsorted.Width + unsorted.PlaceMargin*2.0;
            unsortedPlace.Height = unsorted.Height + unsorted.PlaceMargin*2.0;

            foreach (LabelControl label in labels){
                label.Alignment = TextAlignment.Center;
                label.Width = tileSize.Width;
                label.Height = headerHeight;
            }
        }

        bool TryVerticalLayout() {
            // One row per tile, so every row fits in a single block.
            splitTilesPerColumn = tiles.Count;
            
            unsorted = UnsortedHelper.GetVerticalLayout(tiles.Count, ScalePositions, rowGap, headerHeight, tileSize.Width, tileSize.Height);
            
            

            // The width comes from the unsorted layout alone; the height stacks the header, a row
            // per tile and the unsorted area's TotalHeight.
            panelSize = new Size(unsorted.Width, headerHeight + (tileSize.Height + rowGap) * tiles.Count + unsorted.TotalHeight);

            return true;
        }

        bool TryHorizontalLayout() {
            double dataEntryBottom;
            splitTilesPerColumn = tiles.Count;
            // Bottom of the grid: header plus one tile height and gap per tile.
            dataEntryBottom = headerHeight + (tileSize.Height + rowGap) * splitTilesPerColumn ;
            unsorted = UnsortedHelper.GetHorizontalLayout(tiles.Count, unsortedGap, headerHeight, tileSize.Width, tileSize.Height, dataEntryBottom);

            // The grid sits right of the unsorted area, and the height is whichever of the
            // unsorted area and the grid is taller.
            panelSize = new Size(unsorted.XOffset + tileSize.Width*ScalePositions, Math.Max(unsorted.TotalHeight, dataEntryBottom));

            return true;
        }

        protected override void TargetControl(TileControl tile) {

            // Unsorted tiles take the slot numbered by UnsortedPosition, mapped to x and y by
            // UnsortedHelper.
            if (GetIsUnsorted(tile)) {
                tile.TargetPosition = new Point(chipPanelOffset + UnsortedHelper.GetX(unsorted, GetUnsortedPosition(tile)), UnsortedHelper.GetY(unsorted, GetUnsortedPosition(tile)));
            } else {
                double xSpot;
                if (HasAveragePositionOnScale(tile)) {
                    xSpot = GetAveragePositionOnScale(tile);
                    // A negative average puts the tile at the scale's middle: 5 positions give (5
                    // - 1) / 2 = 2.0. A fractional average such as 1.5 puts it between two
                    // columns.
                    if (xSpot < 0) {
                        xSpot = (ScalePositions - 1) / 2.0;
                    }
                }
                else {
                    xSpot = GetPositionOnScale(tile);
                }
                // Same grid formula as the places, shifted past the unsorted area by XOffset and
                // YOffset.
                tile.TargetPosition = new Point(chipPanelOffset + unsorted.XOffset + tileSize.Width * xSpot + columnWidth * GetSplitX(GetRow(tile)), unsorted.YOffset + headerHeight + (tileSize.Height + rowGap) * GetSplitY(GetRow(tile)));
            }
        }

        
        protected override void TargetControl(PlaceControl place) {
            if (GetIsUnsorted(place)) {
                // Its top sits PlaceMargin above the header line, which matches the PlaceMargin *
                // 2 added to its height.
                place.TargetPosition = new Point(chipPanelOffset , headerHeight-unsorted.PlaceMargin);
            } else {
                place.TargetPosition = new Point(chipPanelOffset + unsorted.XOffset + tileSize.Width * GetPositionOnScale(place) + columnWidth * GetSplitX(GetRow(place)), unsorted.YOffset + headerHeight + (tileSize.Height + rowGap) * GetSplitY(GetRow(place)));
            }
        }

        protected override void TargetControl(LabelControl label) {
            if (GetIsUnsorted(label) ){
                label.Visibility = Visibility.Visible;
                // Centred over the unsorted area: an area 300 wide with tiles 100 wide gives x =
                // chipPanelOffset + 100.
                label.TargetPosition = new Point(chipPanelOffset + (unsorted.Width - tileSize.Width)/2.0, 0);
            } else {

                // Scale headers start at the unsorted layout's YOffset rather than 0, and they are
                // shifted right by XOffset like the grid.
                label.TargetPosition = new Point(chipPanelOffset + tileSize.Width * GetPositionOnScale(label) + unsorted.XOffset, unsorted.YOffset);
                label.Width = tileSize.Width;
                label.Height = headerHeight;
            }
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode) {
                SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode) {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
