/*
 * Object styles, from tile kinds through labels, chips and graph parts, ending with None.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas
{
	public enum ObjectStyleEnum
	{
		SingleTile,
		DoubleTile,
		ConnectTile,
		SegmentTile,
		SketchTile,
		Label,
		Place,
		Image,
		Adorner,
		Chip,
		ChipBay,
		Spoke,
		Conveyor,
		Static,
		Check,
		Bar,
		Scale,
		Pie,
		Pictogram,
		None
	}
}
