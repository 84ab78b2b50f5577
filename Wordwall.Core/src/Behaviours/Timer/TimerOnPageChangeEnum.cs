/*
 * Timer action on a page change, with zero reserved for Undefined as the default.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Timer
{
	internal enum TimerOnPageChangeEnum
	{
		Undefined = 0,
		Restart = 1,
		Continue = 2
	}
}
