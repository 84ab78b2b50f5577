namespace MILATOR.Wordwall.View.Play.Controls.Helpers
{
    /// <summary>
    /// Determines how to change a ColourPicker
    /// </summary>
    public enum ColourTypeEnum
    {
        /// <summary>
        /// Which colour of the target a ColourPicker changes.
        /// </summary>
        Foreground,
        Background,
    }
}
