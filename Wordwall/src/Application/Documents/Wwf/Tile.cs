namespace MILATOR.Wordwall.Application.Documents.Wwf
{
	/// <summary>
	/// One tile of a wall. Only its special index is known from the files that use it.
	/// </summary>
	public class Tile
	{
		/// <summary>
		/// Marks the tile as one of the wall's special tiles (Wall.FindTile, Wall.FindTiles).
		/// </summary>
		public SpecialEnum SpecialIndex { get; set; }
	}
}
