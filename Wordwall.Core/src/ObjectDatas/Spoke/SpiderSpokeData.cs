using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.ObjectDatas.Spoke
{
	/// <summary>
	/// The bent line from a spider diagram tile to its parent tile.
	/// </summary>
	public class SpiderSpokeData : SpokeData
	{
		public SpiderSpokeData(int? paletteIndex, TileData start, TileData end)
			: base(paletteIndex, start, end, SpokeLineEnum.AngularBend)
		{
		}
	}
}
