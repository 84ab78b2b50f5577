namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// Zero-based, so Left=0 and Right=1; stored integers follow that numbering.
    /// </summary>
    public enum LabelAlignEnum // NOTE: CHANGED TO A ZERO-BASED ENUM IN VERSION 3.5.12
    {
        Left,
        Right,
    }
}
