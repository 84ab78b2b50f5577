namespace MILATOR.Wordwall.Core.View
{
    // If you change these values, then also change ThemeManager.IsOrientationCorrectForObject
    public enum AdornerOrientationEnum
    {
        /// <summary>
        /// Keep in step with ThemeManager.IsOrientationCorrectForObject, which depends on these
        /// values.
        /// </summary>
        Any,
        Up,
        Down,
        Left,
        Right,
        UpDown,
        LeftRight,
    }
}
