/*
 * Case rule for typed letters: leave as typed, force upper, or force lower.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
	internal enum CapsLockEnum
	{
		DontChange,
		ForceUpper,
		ForceLower,
	}
}
