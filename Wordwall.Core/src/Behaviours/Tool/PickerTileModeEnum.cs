/*
 * Picker tile filter: normal, or exclude obscured, front-facing or back-facing tiles.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
	internal enum PickerTileModeEnum
	{
		Normal,
		ExcludeObscured,
		ExcludeFrontFacing,
		ExcludeBackFacing,
	}
}
