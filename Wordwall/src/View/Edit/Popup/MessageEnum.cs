namespace MILATOR.Wordwall.View.Edit.Popup
{
    /// <summary>
    /// The sign a message window shows beside its text. Each value names its image,
    /// Signs/&lt;value&gt;.png.
    /// </summary>
    public enum MessageEnum
    {
        None,
        Information,
        Question,
        Warning,
        Stop
    }
}
