/*
 * A spinner picker that picks only among tiles still unsorted and not eliminated, ordered by their
 * position. It keeps the camera where it is for both of its zoom settings.
 */
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Label.Interfaces;
using MILATOR.Response.Core;
using System.Xml.Serialization;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Response.Wordpad;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    class UnsortedSpinnerPickerToolBehaviour:SpinnerPickerToolBehaviour
    {
        public UnsortedSpinnerPickerToolBehaviour()
            : base(PickerTileModeEnum.Normal, true, SpinnerZoomEnum.DontMoveCamera, SpinnerZoomEnum.DontMoveCamera)
        {
        }

        public override MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(this, Resources.GameMenuSpin, AlwaysVisible, IsMenuEnabled, 7);
            }
        }



        protected override void UpdateTileList()
        {
            // Every tile must implement IIsUnsortedObjectData, and every unsorted one must be a
            // TileData, or the casts throw when ToList runs the query.
            var tilesToAdd = Game.ViewModel.Tiles.Cast<IIsUnsortedObjectData>().Where(t => t.IsUnsorted).Cast<TileData>();
            tiles = tilesToAdd.Where(t => !t.IsEliminated).ToList();
            // The list is passed by ref, so the sorted result may replace the list held in tiles.
            Game.SortTilesByPosition(ref tiles);
        }
    }
}
