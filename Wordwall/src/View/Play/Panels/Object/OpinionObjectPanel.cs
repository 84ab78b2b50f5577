/*
 * Lays out an opinion grid: a header row of labels across the top, one column per scale position,
 * and tiles and places set at their scale position within their row. InitializeLayout sizes the
 * panel through TrySplitLayout(1), so a single block holds every row, and then sets columnWidth,
 * the horizontal stride between blocks. Each TargetControl overload reads PositionOnScale and Row
 * from the control's data and turns them into a point by way of the base class's GetSplitX and
 * GetSplitY. Flip and appear animations sweep vertically.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using System.Windows;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Place;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class OpinionObjectPanel : ObjectPanel, IOpinionObjectPanel
    {
        public int ScalePositions { get; set; }
        public int Rows { get; set; }
        const double splitGap = 100.0;
        const double rowGap = 50.0;
        const double headerHeight = 80.0;
        /// <summary>
        /// Direct casts throw InvalidCastException if a control carries data of another type.
        /// </summary>
        int GetPositionOnScale(TileControl tile) { return ((OpinionTileData)tile.ObjectData).PositionOnScale; }
        int GetPositionOnScale(LabelControl tile) { return ((OpinionLabelData)tile.ObjectData).PositionOnScale; }
        int GetPositionOnScale(PlaceControl tile) { return ((OpinionPlaceData)tile.ObjectData).PositionOnScale; }
        int GetRow(TileControl tile) { return ((OpinionTileData)tile.ObjectData).Row; }
        int GetRow(PlaceControl tile) { return ((OpinionPlaceData)tile.ObjectData).Row; }

        double columnWidth;

        protected override void InitializeLayout() {
            
            
            TrySplitLayout(1);

            // Stride from one block to the next: with a tile width of 100 and 5 scale positions
            // this is 500 + 100 = 600.
            columnWidth = tileSize.Width * ScalePositions +     splitGap ;

            foreach (LabelControl label in labels){
                label.Alignment = TextAlignment.Center;
                label.Width = tileSize.Width;
                label.Height = headerHeight;
            }
        }

        protected override bool TrySplitLayout(int split) {
            // Ceiling division of Rows by split, with a floor of one: Rows 7 and split 2 give
            // (7+1)/2 = 4, and Rows 0 still gives 1.
            splitTilesPerColumn = Math.Max((Rows + (split-1))/ split, 1);
            // Header plus one tile height and gap per row: a tile height of 100 and 4 rows give 80
            // + 150 * 4 = 680.
            double dataEntryBottom = headerHeight + (tileSize.Height + rowGap) * splitTilesPerColumn ;
            // The width covers one block's scale positions only; neither splitGap nor further
            // blocks are added.
            panelSize = new System.Windows.Size(tileSize.Width * ScalePositions, dataEntryBottom);
            return true;
        }

        protected override void TargetControl(TileControl tile) {
            // Example: tile size 100, position 2, split column 0, split row 3 gives x =
            // chipPanelOffset + 200 and y = 80 + 150 * 3 = 530.
            tile.TargetPosition = new Point (chipPanelOffset  + tileSize.Width * GetPositionOnScale(tile) + columnWidth * GetSplitX(GetRow(tile)) , headerHeight + (tileSize.Height+rowGap) * GetSplitY(GetRow(tile)));
        }

        protected override void TargetControl(PlaceControl place) {
            place.TargetPosition = new Point(chipPanelOffset + tileSize.Width * GetPositionOnScale(place) + columnWidth * GetSplitX(GetRow(place)), headerHeight + (tileSize.Height + rowGap) * GetSplitY(GetRow(place)));
        }

        protected override void TargetControl(LabelControl label) {
            // Header labels sit at y 0 above their scale column, and their size is reapplied here
            // as well as in InitializeLayout.
            label.TargetPosition = new Point(chipPanelOffset + tileSize.Width * GetPositionOnScale(label), 0);
            label.Width = tileSize.Width;
            label.Height = headerHeight;
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode) {
                SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode) {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
