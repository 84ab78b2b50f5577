using MILATOR.Wordwall.Core.ObjectDatas.Place.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	/// <summary>
	/// A place on a page where a tile can be put.
	/// </summary>
	public abstract class PlaceData : ObjectData
	{
		public override ObjectStyleEnum Style
		{
			get
			{
				return ObjectStyleEnum.Place;
			}
		}

		public LineStyleEnum LineStyle { get; set; }
	}
}
