using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
	/// <summary>
	/// A tile with a primary (front) and a secondary (back) face, each with texts, a glyph and an
	/// image. A double-sided tile is drawn in the double tile style.
	/// </summary>
	public abstract class TileData : ObjectData
	{
		public override ObjectStyleEnum Style
		{
			get
			{
				return Sided == SidedEnum.Double ? ObjectStyleEnum.DoubleTile : ObjectStyleEnum.SingleTile;
			}
		}

		/// <summary>
		/// Exchanges this tile's place with the other tile's. Tiles that cannot swap return false.
		/// </summary>
		public virtual bool Swap(TileData otherTile)
		{
			return false;
		}

		public virtual CircularTileShapeEnum? CircularTileType { get; set; }

		public string PrimaryText { get; set; }

		public string PrimaryTopText { get; set; }

		public string PrimaryBottomText { get; set; }

		public string SecondaryText { get; set; }

		public string SecondaryTopText { get; set; }

		public string SecondaryBottomText { get; set; }

		public GlyphEnum PrimaryGlyph { get; set; }

		public GlyphEnum SecondaryGlyph { get; set; }

		public IImageResource PrimaryImage { get; set; }

		public IImageResource SecondaryImage { get; set; }

		public IImageResource TopImage { get; set; }

		public IWp2ImageResource PrimaryWp2Image { get; set; }

		public IWp2ImageResource SecondaryWp2Image { get; set; }

		public FaceEnum FaceShown { get; set; }

		public SidedEnum Sided { get; set; }

		public bool IsEliminated { get; set; }

		public bool IsRemoved { get; set; }

		/// <summary>
		/// Position of the text cursor while the tile's text is edited; null when not editing.
		/// </summary>
		public int? CursorPosition { get; set; }

		public bool IsFrontColored { get; set; }

		public bool IsBackColored { get; set; }

		public bool IsBigBottom { get; set; }

		public bool HasNoMargins { get; set; }
	}
}
