/*
 * Line styles for place data, numbered from Box as 0 to Pin as 4.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Place.Enumerations
{
    public enum LineStyleEnum
    {
        Box,
        Tramlines,
        Discrete,
        Sketch,
        Pin,
    }
}
