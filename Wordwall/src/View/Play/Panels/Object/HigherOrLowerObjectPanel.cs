/*
 * Places tiles and places in one horizontal row, with each object's slot index read from the
 * Position in its data. A tile and a place with the same Position land on the same spot. Slot i
 * starts at i*(tile width + 50), and the panel is sized to hold exactly as many slots as there are
 * tiles.
 */
using System.Windows;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    public class HigherOrLowerObjectPanel : ObjectPanel, IHigherOrLowerObjectPanel
    {
        private double spaceBetweenTiles = 50;
        /// <summary>
        /// A direct cast, so object data of any other type throws InvalidCastException.
        /// </summary>
        private int GetPosition(TileControl obj)
        {
            return ((Core.ObjectDatas.Tile.HigherOrLowerTileData)obj.ObjectData).Position;
        }

        private int GetPosition(PlaceControl obj)
        {
            return ((Core.ObjectDatas.Place.HigherOrLowerPlaceData)obj.ObjectData).Position;
        }

        protected override void InitializeLayout()
        {
            // E.g. 5 tiles of width 100 give 500 + 4*50 = 700; the count of tiles, not places,
            // sets the width.
            this.panelSize.Width = this.tiles.Count*this.tileSize.Width + (this.tiles.Count - 1)*this.spaceBetweenTiles;
            this.panelSize.Height = this.tileSize.Height;
        }

        private Point GetStackPosition(int positionIndex)
        {
            // E.g. tile width 100 and position 3 give X = 150*3 = 450, with Y always 0.
            return new Point((this.tileSize.Width + this.spaceBetweenTiles) * positionIndex, 0);
        }

        protected override void TargetControl(PlaceControl place)
        {
            place.TargetPosition = this.GetStackPosition(this.GetPosition(place));
        }

        protected override void TargetControl(TileControl tile)
        {
            tile.TargetPosition = this.GetStackPosition(this.GetPosition(tile));
        }

        public override void OnPanelEventFlip(Core.View.AnimationEnum animationMode,
            Core.View.PlaySoundEnum soundMode)
        {
            this.SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepVertical, soundMode, 0);
        }

        public override void OnPanelEventAppear(Core.View.AnimationEnum animationMode, bool includeTiles,
            bool includeNonTiles, Core.View.PlaySoundEnum soundMode)
        {
            this.SequenceObjectsAppear(SequenceDirectionEnum.ScanOrdered, animationMode, includeTiles, includeNonTiles,
                soundMode);
        }

    }
}
