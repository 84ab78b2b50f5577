/*
 * Two-way setting for gesture input: handle items together or individually.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
	internal enum CombinationModeEnum
	{
		Together,
		Individually,
	}
}
