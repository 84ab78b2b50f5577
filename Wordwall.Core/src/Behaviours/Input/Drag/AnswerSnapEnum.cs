/*
 * Two-way choice: snap a dropped item to its answer or don't.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Drag
{
	internal enum AnswerSnapEnum
	{
		SnapToAnswer,
		DontSnapToAnswer,
	}
}
