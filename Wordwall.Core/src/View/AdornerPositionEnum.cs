namespace MILATOR.Wordwall.Core.View
{
    // If you change these values, then also change ThemeManager.GetPositionFromGesture
    public enum AdornerPositionEnum
    {
        /// <summary>
        /// Keep in step with ThemeManager.GetPositionFromGesture.
        /// </summary>
        Centre,
        Left,
        Right,
        Top,
        Bottom,
    }
}
