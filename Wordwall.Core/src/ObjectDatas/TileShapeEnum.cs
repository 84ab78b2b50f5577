/*
 * Tile shapes: content defined, panel defined, or a fixed kind.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas
{
	public enum TileShapeEnum
	{
		ContentDefined,
		PanelDefined,
		Square,
		Portrait,
		Landscape,
		Letterbox,
		Segment,
		Small,
		Big,
		Circular,
		SmallCircular,
		Pin
	}
}
