/*
 * Custom toolbar styles, where Buttons is 0 and therefore the default.
 */
namespace MILATOR.Wordwall.Core.View
{
    public enum CustomToolbarEnum
    {
        Buttons,
        SquareTiles,
        CircularTiles,
    }
}
