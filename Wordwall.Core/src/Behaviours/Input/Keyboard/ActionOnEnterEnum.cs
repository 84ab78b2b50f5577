/*
 * What Enter does: end focus and zoom out, ignore, or end focus.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
	internal enum ActionOnEnterEnum
	{
		EndFocusAndZoomOut,
		Ignore,
		EndFocus,
	}
}
