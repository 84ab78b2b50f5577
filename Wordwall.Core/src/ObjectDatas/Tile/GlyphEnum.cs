namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// Collapsed is first, so it is the default value 0 for any glyph field left unset.
    /// </summary>
    public enum GlyphEnum // NOTE: changed Nulled to Hidden, Selected to Collapsed, and added CorrectAndIncorrect (3.4.01)
    {
        Collapsed,
        Hidden,
        Correct,
        Incorrect,
        CorrectAndIncorrect,
    }
}
