/*
 * Chip zoom follow modes, where DontFollow is 0 and therefore the default.
 */
namespace MILATOR.Wordwall.Core.View
{
    public enum ChipZoomEnum
    {
        DontFollow,
        FollowWhenChipMoves,
    }
}
