namespace MILATOR.Wordwall.View.Toolbox.Converters
{
    /// <summary>
    /// Pre comes first, so it is the default value of this enum.
    /// </summary>
    public enum SelectionEnum
    {
        Pre,
        None,
        Single,
        Multi,
        SingleOrMulti,
        Browse,
        DragDrop,
        GameMode,
        PickOverOnly,
        SelectedEditMode
    }
}
