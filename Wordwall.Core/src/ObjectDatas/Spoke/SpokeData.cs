using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.ObjectDatas.Spoke
{
	/// <summary>
	/// A line joining two tiles. The view makes one by reflection for each spoked tile and its
	/// partner, as &lt;tile type name minus TileData&gt;SpokeData(paletteIndex, start, end).
	/// </summary>
	public abstract class SpokeData : ObjectData
	{
		protected SpokeData(int? paletteIndex, TileData start, TileData end, SpokeLineEnum line)
		{
			PaletteIndex = paletteIndex;
			StartObject = start;
			EndObject = end;
			Line = line;
		}

		public override ObjectStyleEnum Style
		{
			get
			{
				return ObjectStyleEnum.Spoke;
			}
		}

		public TileData StartObject { get; private set; }

		public TileData EndObject { get; private set; }

		public SpokeLineEnum Line { get; private set; }
	}
}
