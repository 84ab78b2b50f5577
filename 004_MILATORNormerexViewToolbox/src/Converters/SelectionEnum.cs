namespace MILATOR.Wordwall.View.Toolbox.Converters
{
    /// <summary>
    /// Undefined comes first, so it is the default value of this enum.
    /// </summary>
    public enum SelectionEnum
    {
        Undefined,
        None,
        Single,
        Multi,
        SingleOrMulti
    }
}
