using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.ObjectDatas
{
	/// <summary>
	/// Base of every object a game puts on a page: tiles, places, labels, spokes, pies, bars and
	/// the rest. The view builds one control per object, picked by the object's type name, and
	/// keeps it in Control.
	/// </summary>
	public abstract class ObjectData
	{
		protected ObjectData()
		{
		}

		/// <summary>
		/// The style key the view draws the object with.
		/// </summary>
		public abstract ObjectStyleEnum Style { get; }

		/// <summary>
		/// Objects of one zoom group are zoomed together; null is no group.
		/// </summary>
		public virtual int? ZoomGroup
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The view control drawing this object; set by the control when it is made.
		/// </summary>
		public object Control { get; set; }

		/// <summary>
		/// This object as a tile, or null when it is not one.
		/// </summary>
		public TileData AsTile
		{
			get
			{
				return this as TileData;
			}
		}

		public bool IsHighlighted { get; set; }

		public bool IsObscured { get; set; }

		/// <summary>
		/// Colour of the object in the theme's palette; null takes the default colour.
		/// </summary>
		public int? PaletteIndex { get; set; }

		public TileShapeEnum Shape { get; set; }
	}
}
