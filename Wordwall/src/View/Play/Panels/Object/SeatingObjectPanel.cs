/*
 * Lays tiles and places out on a fixed grid of Columns by Rows cells, each cell the size of one
 * tile. Columns and Rows must be set before InitializeLayout runs, because the panel size is taken
 * from them there. Each control's target is its data's X and Y cell scaled by the tile size.
 * Flipping and appearing both run as a horizontal sweep.
 */
using System;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Application;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.View.Play.Controls;

namespace MILATOR.Wordwall.View.Play.Panels.Object
{
    #region SeatingObjectPanel
    public class SeatingObjectPanel : ObjectPanel, ISeatingObjectPanel
    {
        #region Layout methods
        public int Columns { get; set; }
        public int Rows { get; set; }
        
        /// <summary>
        /// The casts throw InvalidCastException if a control carries data of another type.
        /// </summary>
        protected SeatingGridTileData GetData(TileControl obj)
        {
            return (SeatingGridTileData)obj.ObjectData;
        }
        protected GridPlaceData GetData(PlaceControl obj)
        {
            return (GridPlaceData)obj.ObjectData;
        }

        #endregion
        #region Standard panel events
        protected override void InitializeLayout()
        {
            // For example, 100×60 tiles in 8 columns and 5 rows give an 800×300 panel.
            panelSize.Width = tileSize.Width * Columns;
            panelSize.Height = tileSize.Height * Rows;
        }

        protected override void TargetControl(TileControl tile)
        {
            // For example, cell (3, 2) with 100×60 tiles targets the point (300, 120).
            tile.TargetPosition = new Point(GetData(tile).X * tileSize.Width, GetData(tile).Y * tileSize.Height);
        }
        
        protected override void TargetControl(PlaceControl place)
        {
            place.TargetPosition = new Point(GetData(place).X * tileSize.Width, GetData(place).Y * tileSize.Height);
        }
        #endregion

        public override void OnPanelEventFlip(AnimationEnum animationMode, PlaySoundEnum soundMode)
        {
            SequenceTileAction(SequenceActionEnum.Flip, SequenceDirectionEnum.SweepHorizontal, soundMode);
        }
        public override void OnPanelEventAppear(AnimationEnum animationMode, bool includeTiles, bool includeNonTiles, PlaySoundEnum soundMode)
        {
            SequenceObjectsAppear(SequenceDirectionEnum.SweepHorizontal, animationMode, includeTiles, includeNonTiles, soundMode);
        }
    }
    #endregion
}
