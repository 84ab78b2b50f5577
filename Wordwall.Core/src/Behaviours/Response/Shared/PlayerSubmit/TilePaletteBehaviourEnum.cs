/*
 * Palette index rule: the same index per page, or one index per player.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
	internal enum TilePaletteBehaviourEnum
	{
		SamePaletteIndexPerPage,
		PaletteIndexPerPlayer,
	}
}
