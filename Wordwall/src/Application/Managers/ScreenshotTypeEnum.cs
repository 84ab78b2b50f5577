namespace MILATOR.Wordwall.Application.Managers
{
    /// <summary>
    /// What a screenshot is for: Print uses the selected game and the print theme, the others the
    /// first game and the default theme; Thumb starts the game as a screenshot, not a preview.
    /// </summary>
    public enum ScreenshotTypeEnum
    {
        Screenshot,
        Thumb,
        Print
    }
}
