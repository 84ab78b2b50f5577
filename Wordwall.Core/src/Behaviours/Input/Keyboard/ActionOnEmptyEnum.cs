/*
 * Keyboard setting for empty input: end focus, ignore, or destroy the tile.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Keyboard
{
	internal enum ActionOnEmptyEnum
	{
		EndFocus,
		Ignore,
		DestroyTile,
	}
}
