/*
 * Conveyor axis: up-down or left-right.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Conveyor
{
	public enum AxisEnum
	{
		UpDown,
		LeftRight
	}
}
