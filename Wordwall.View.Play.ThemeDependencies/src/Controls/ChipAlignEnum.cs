/*
 * Two placements for a chip: its top-left corner or its centre.
 */
namespace MILATOR.Wordwall.View.Play.Controls
{
     public enum ChipAlignEnum
    {
        TopLeft,
        Center
    }
}
