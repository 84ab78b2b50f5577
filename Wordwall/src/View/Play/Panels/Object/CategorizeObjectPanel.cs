/*
 * Lays out a sorting board: a row of drop columns under header labels, each column backed by a
 * vertical WrapContainer that stacks the tiles dropped into it. InitializeLayout sizes labels,
 * places and the panel, builds one container per place and puts every tile into the first
 * container. On each TargetControls pass, tiles whose data is flagged as moving are transferred
 * into the container given by their ContainerIndex. The base targeting runs next, and then every
 * container positions its own tiles. Labels and places share one column X formula so each header
 * sits above its column, and every column after the first is pushed right by an extra gap.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.View.Play.Panels.Containers;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Label;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class CategorizeObjectPanel : ObjectPanel, ICategorizeObjectPanel
    {
        private const int ColumnGap = 20;
        private const int ContainerMargin = 10;
        private const int VerticalTileGap = 5;
        private const double  UnsortedColumnGap = 60;
        private const double HeaderHeight = 120;

        /// <summary>
        /// One container per place, added in the order of places. They are looked up by a tile's
        /// ContainerIndex and a place's CategoryIndex, so both indices must follow that order.
        /// </summary>
        private List<WrapContainer> containers;
        private double columnWidth;
        private double columnHeight;

        private CategorizeTileData GetData(TileControl tile)
        {
            return GetData<CategorizeTileData>(tile);
        }

        private CategorizePlaceData GetData(PlaceControl tile)
        {
            return GetData<CategorizePlaceData>(tile);
        }

        private CategorizeLabelData GetData(LabelControl label)
        {
            return GetData<CategorizeLabelData>(label);
        }

        protected override void InitializeLayout()
        {
            containers = new List<WrapContainer>();
            columnWidth = tileSize.Width+ColumnGap;

            foreach (var label in labels)
            {
                label.Width = tileSize.Width;
                label.Height = HeaderHeight;
                label.Alignment = TextAlignment.Center;
            }

            int tilesCount = this.Tiles.Count();
            int columnsCount = this.Places.Count();
            // Tall enough to stack every tile in a single column, e.g. 4 tiles of height 50 give
            // 4*50 + 20 + 3*5 = 235.
            columnHeight = (tilesCount * tileSize.Height) + ColumnGap + ((tilesCount - 1) * VerticalTileGap);
            // E.g. 3 columns with tile width 100 give columnWidth 120 and width 3*120 + 2*20 + 60
            // = 460.
            panelSize.Width = (columnsCount * columnWidth)+((columnsCount-1) * ColumnGap) + UnsortedColumnGap;
            panelSize.Height = columnHeight+HeaderHeight;

            foreach (var dropColumn in places)
            {
                dropColumn.Width = columnWidth;
                dropColumn.Height = columnHeight;
                // Each container is as wide as its column and has unbounded height.
                containers.Add(new WrapContainer(dropColumn.Width, double.MaxValue, ContainerMargin,
                    ContainerOrientation.Vertical,VerticalTileGap));
            }
            foreach (var tile in tiles)
            {
                // Every tile starts in column 0, the column kept apart from the others by
                // UnsortedColumnGap.
                containers[0].AddControl(tile);
            }
        }

        protected override void TargetControls()
        {
            // Membership must be settled first so the containers position their current members at
            // the end of this method.
            PutObjectsIntoContainers();
            base.TargetControls();

          foreach (WrapContainer container in containers)
            {
                container.TargetControls();
            }
        }

        private void PutObjectsIntoContainers()
        {
            foreach (var tile in this.tiles)
            {
                var data = GetData(tile);
                if (data.IsMoving)
                {
                    if (data.PreviousContainerIndex != null)
                    {
                        // A tile that changed columns leaves its old container, while a tile
                        // dropped back into its own column is sent to the end of it. In both
                        // cases, and on a first placement with no previous index, it is then added
                        // to its target container.
                        if(data.PreviousContainerIndex.Value != data.ContainerIndex)
                        {
                            containers[data.PreviousContainerIndex.Value].RemoveControl(tile);
                        }
                        else
                        {
                            containers[data.ContainerIndex].MoveToEnd(tile);
                        }
                        
                    }
                    containers[data.ContainerIndex].AddControl(tile);
                }
                // Cleared for every tile so the next pass does not move it again.
                data.IsMoving = false;
            }
        }

        protected override void TargetControl(LabelControl label)
        {
            var data = GetData(label);
            // E.g. column 2 with columnWidth 120 gives chipPanelOffset + 2*140 + 60; column 0 gets
            // no extra gap.
            label.TargetPosition = new Point(chipPanelOffset + data.Column * (columnWidth + ColumnGap)+(data.Column !=0 ? UnsortedColumnGap : 0), 0);
        }

        /// <summary>
        /// Tile positions come from the containers, which are targeted at the end of
        /// TargetControls.
        /// </summary>
        protected override void TargetControl(TileControl tile)
        {
            //does nothing
        }

        protected override void TargetControl(PlaceControl place)
        {
            var data = GetData(place);
            place.TargetPosition = new Point(chipPanelOffset + data.CategoryIndex * (columnWidth + ColumnGap)+ (data.CategoryIndex != 0 ? UnsortedColumnGap : 0), HeaderHeight);
            // The container is anchored at the column's top-left, below the header, so the tiles
            // stacked in it follow the column.
            containers[data.CategoryIndex].UpdatePosition(place.TargetPosition);
        }

        //Events

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode, 0);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles,
            bool includeNonTiles, PlaySoundEnum soundMode)
        {
            this.SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontalOrSweepVertical, animationMode, includeTiles, includeNonTiles,
                soundMode);
        }
    }
}
