/*
 * Two-way setting: mark an answer on drop, or don't mark.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
	internal enum MarkingEnum
	{
		MarkOnDrop,
		DontMark,
	}
}
