/*
 * A place on a boolean row, tied to one tile and grouped for zoom by its row index.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Place.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	public class BooleanPlaceData : PlaceData
	{
		public BooleanPlaceData(BooleanTileData tile, int rowIndex, bool? position = null)
		{
			Tile = tile;
			RowIndex = rowIndex;
            Position = position;
			// With no position the place is drawn as a box. With true or false it uses the
			// discrete line style.
			LineStyle = position == null ? LineStyleEnum.Box : LineStyleEnum.Discrete;
		}

        public bool? Position { get; private set; }

        public int RowIndex { get; private set; }

		public BooleanTileData Tile { get; private set; }

		public override int? ZoomGroup
		{
			get
			{
                return RowIndex;
			}
		}
	}
}
