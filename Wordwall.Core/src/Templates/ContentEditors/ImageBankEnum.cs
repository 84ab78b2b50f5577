/*
 * Image bank choices, where DontUse is 0, so the default value is DontUse.
 */
namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public enum ImageBankEnum
    {
        DontUse,
        MediumQuality,
        HighQuality,
    }
}
