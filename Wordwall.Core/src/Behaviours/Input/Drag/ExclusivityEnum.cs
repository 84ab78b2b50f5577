/*
 * Two-way drag setting: exclusive or non-exclusive.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
	internal enum ExclusivityEnum
	{
		Exclusive,
		NonExclusive,
	}
}
