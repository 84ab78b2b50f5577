/*
 * Lists five index kinds, with None as the default zero value.
 */
namespace MILATOR.Wordwall.Toolbox.TextAndNumber
{
    public enum IndexEnum
    {
        None,
        Id,
        Ordinal,
        Question,
        Rank
    }
}
