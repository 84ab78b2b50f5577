/*
 * What Space does: add to the text, be ignored, or end focus and zoom out.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
	internal enum ActionOnSpaceEnum
	{
		AddToText,
		Ignore,
		EndFocusAndZoomOut,
	}
}
