using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place for a letter tile or for the solution of the word finder.
	/// </summary>
	public class WordFinderPlaceData : PlaceData
	{
		public WordFinderPlaceData(WordFinderEnum type, int x, int y)
		{
			Type = type;
			XPosition = x;
			YPosition = y;
		}

		public WordFinderEnum Type { get; private set; }

		public int XPosition { get; private set; }

		public int YPosition { get; private set; }
	}
}
