using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.ObjectDatas.Spoke
{
	/// <summary>
	/// The straight line from a label tile to its pin.
	/// </summary>
	public class LabelSpokeData : SpokeData
	{
		public LabelSpokeData(int? paletteIndex, TileData start, TileData end)
			: base(paletteIndex, start, end, SpokeLineEnum.Straight)
		{
		}
	}
}
