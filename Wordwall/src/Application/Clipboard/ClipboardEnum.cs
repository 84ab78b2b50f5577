namespace MILATOR.Wordwall.Application.Clipboard
{
    /// <summary>
    /// What the clipboard holds, as ClipboardManager reads it: nothing usable, one line of text,
    /// a list (one item per line), a grid (tab-separated columns), copied Wordwall items, or an
    /// image.
    /// </summary>
    public enum ClipboardEnum
    {
        None,
        SimpleText,
        ListText,
        GridText,
        Items,
        Image
    }
}
