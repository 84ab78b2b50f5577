using MILATOR.Wordwall.Core.ObjectDatas.Tile;
namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// The deck of a group, or the place where its tile is dealt.
	/// </summary>
	public class CombinationPlaceData : PlaceData
	{
		public CombinationPlaceData(CombinationLocationEnum location, int deck)
		{
			Location = location;
			Deck = deck;
		}

		public CombinationLocationEnum Location { get; private set; }

		public int Deck { get; private set; }
	}
}
