/*
 * A list slot whose Position also serves as its zoom group.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Place
{
	public class ListPlaceData : PlaceData
	{
		public int Position { get; set; }

		public override int? ZoomGroup
		{
			get
			{
				return Position;
			}
		}
	}
}
