namespace MILATOR.Webgames.Shared
{
    /// <summary>
    /// Windows locale ids (LCID) of the languages the webgames format ranks for.
    /// </summary>
    public enum LanguageCodesLCID
    {
        en_US = 1033,
        en_GB = 2057,
        ru_RU = 1049,
        sv_SE = 1053
    }
}
