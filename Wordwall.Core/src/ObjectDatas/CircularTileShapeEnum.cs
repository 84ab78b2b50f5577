/*
 * Circular tile shape kinds: node, add, or centre.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas
{
	public enum CircularTileShapeEnum
	{
		Node,
		Add,
		Centre,
	}
}
