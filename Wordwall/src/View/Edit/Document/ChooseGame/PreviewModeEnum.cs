namespace MILATOR.Wordwall.View.Edit.Document.ChooseGame
{
    /// <summary>
    /// What a game preview is built for: the content page, the game page or a print preview.
    /// </summary>
    public enum PreviewModeEnum
    {
        EnterContent,
        PickGame,
        Print
    }
}
