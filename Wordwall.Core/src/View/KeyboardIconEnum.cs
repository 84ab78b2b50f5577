namespace MILATOR.Wordwall.Core.View
{
    /// <summary>
    /// Hidden is 0, so by default the keyboard icon is not shown.
    /// </summary>
    public enum KeyboardIconEnum // NOTE: If you change these values, then also change ThemeManager.GetPositionFromGesture
    {
        Hidden,
        Disabled,
        Enabled,
    }
}
