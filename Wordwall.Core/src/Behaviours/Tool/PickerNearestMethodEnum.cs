/*
 * Method for choosing the nearest item: adjacent or separated.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
	public enum PickerNearestMethodEnum
	{
		Adjacent,
		Separated,
	}
}
