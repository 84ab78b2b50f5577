/*
 * Fills a grid of Columns by Rows cells in reading order. A place's or tile's Position picks
 * column Position % Columns and row Position / Columns, under a header band that exists only when
 * there are labels. Tiles whose Position lies past the last cell are hidden instead of placed.
 * Places and tiles whose data is not feed data keep whatever target they already had.
 */
using System.Windows;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    /// <summary>
    /// A grid of Columns by Rows places filled in reading order with the feed's tiles, under an
    /// optional title label. Also the base of the word search board.
    /// </summary>
    public class FeedObjectPanel : ObjectPanel, IFeedObjectPanel
    {
        private const double HeaderHeight = 80.0;

        private double headerHeight;

        public int Rows { get; set; }
        public int Columns { get; set; }

        protected override void InitializeLayout()
        {
            // The band is 80 high when there is any label and 0 otherwise, so without a title the
            // grid starts at the top; every label fills the same full-width band.
            headerHeight = labels.Count > 0 ? HeaderHeight : 0;
            panelSize.Width = tileSize.Width * Columns;
            panelSize.Height = headerHeight + tileSize.Height * Rows;

            foreach (LabelControl label in labels)
            {
                label.Width = panelSize.Width;
                label.Height = headerHeight;
                label.Alignment = TextAlignment.Center;
            }
        }

        protected override void TargetControl(LabelControl label)
        {
            label.TargetPosition = new Point(chipPanelOffset, 0);
        }

        protected override void TargetControl(PlaceControl place)
        {
            // A place with other data fails this cast and is left unmoved.
            var data = place.ObjectData as FeedPlaceData;
            if (data != null)
            {
                place.TargetPosition = GetCellPosition(data.Position);
            }
        }

        protected override void TargetControl(TileControl tile)
        {
            var data = tile.ObjectData as FeedTileData;
            if (data == null)
                return;

            // A full grid shows no more tiles; those beyond it wait hidden for a later page.
            if (Columns == 0 || data.Position >= Columns * Rows)
            {
                tile.Visibility = Visibility.Hidden;
                return;
            }

            tile.TargetPosition = GetCellPosition(data.Position);
        }

        private Point GetCellPosition(int position)
        {
            // Clamping to 1 avoids dividing by zero for places when Columns is 0. For example,
            // Position 6 with 4 columns gives column 2, row 1.
            int columns = System.Math.Max(Columns, 1);
            return new Point(chipPanelOffset + (position % columns) * tileSize.Width, headerHeight + (position / columns) * tileSize.Height);
        }

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }

        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.ScanHorizontalOrSweepVertical, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
}
